/*
 * Gathers one motor configuration as bindable properties in three regions: current values, option
 * lists, and gear rows, speed curves and a default-pin table. Every setter stores the incoming
 * value and then calls DoNotify, without comparing to the old value and without validation. Values
 * are strings apart from the bool switches and the int GearNum, and no value is tied in code to
 * the option list that shares its name. List and Dictionary members reach DoNotify only when the
 * whole reference is replaced, while the two ObservableCollection members also report item changes
 * through their own events.
 */
using BLDC_CTRL1.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BLDC_CTRL1.Models
{
    /// <summary>
    /// 电机参数：当前取值、可选项列表和默认引脚表，由 MF324BldcHelper 按封装填充
    /// </summary>
    public class MotorParas : NotifyBase
    {
        #region 参数
        /// <summary>
        /// No initializer, so this and every other string value below reads as null until assigned;
        /// a reader that parses it as a number must handle null and non-numeric text.
        /// </summary>
        private string sysFreq;
        public string SysFreq
        {
            get
            {
                return sysFreq;
            }
            // No equality check: assigning the value it already holds still calls DoNotify, so
            // DoNotify runs once per assignment rather than once per real change, which holds for
            // every setter in this class.
            set
            {
                sysFreq = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Unlike SysFreq, no PwmFreqList exists in the options region, so there is no list of
        /// choices beside it; any text is kept as given.
        /// </summary>
        private string pwmFreq;
        public string PwmFreq
        {
            get
            {
                return pwmFreq;
            }
            set
            {
                pwmFreq = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Free text like PwmFreq, with no matching option list; this class enforces no unit or
        /// range.
        /// </summary>
        private string deadTime;
        public string DeadTime
        {
            get
            {
                return deadTime;
            }
            set
            {
                deadTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Shares a name with MosCtrlList but is not checked against it: a value missing from that
        /// list is still stored and still calls DoNotify.
        /// </summary>
        private string mosCtrl;
        public string MosCtrl
        {
            get
            {
                return mosCtrl;
            }
            set
            {
                mosCtrl = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// PwmHighSideOutput and PwmLowSideOutput are independent fields with separate option
        /// lists, and nothing here keeps them consistent with each other or with MosCtrl.
        /// </summary>
        private string pwmHighSideOutput;
        public string PwmHighSideOutput
        {
            get
            {
                return pwmHighSideOutput;
            }
            set
            {
                pwmHighSideOutput = value;
                this.DoNotify();
            }
        }

        private string pwmLowSideOutput;
        public string PwmLowSideOutput
        {
            get
            {
                return pwmLowSideOutput;
            }
            set
            {
                pwmLowSideOutput = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Setting BemfDetcModeList does not reset this value, so after a list swap it can still
        /// hold an entry from the previous list.
        /// </summary>
        private string bemfDetcMode;
        public string BemfDetcMode
        {
            get
            {
                return bemfDetcMode;
            }
            set
            {
                bemfDetcMode = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Neither this setter nor BemfDetcGlitchList's reads the other, so a filler may assign the
        /// list and the value in either order.
        /// </summary>
        private string bemfDetcGlitch;
        public string BemfDetcGlitch
        {
            get
            {
                return bemfDetcGlitch;
            }
            set
            {
                bemfDetcGlitch = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Held as text although its choices sit in DelayComAngleList as strings; comparing angles
        /// numerically needs parsing first.
        /// </summary>
        private string delayComAngle;
        public string DelayComAngle
        {
            get
            {
                return delayComAngle;
            }
            set
            {
                delayComAngle = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Although DemagnetizationTimeList offers choices, the stored value may be any string; the
        /// getter returns exactly what was last set.
        /// </summary>
        private string demagnetizationTime;
        public string DemagnetizationTime
        {
            get
            {
                return demagnetizationTime;
            }
            set
            {
                demagnetizationTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// MaxVbemfTime and MinVbemfTime are set separately; nothing here keeps the minimum at or
        /// below the maximum, and an update of one calls DoNotify before the other changes.
        /// </summary>
        private string maxVbemfTime;
        public string MaxVbemfTime
        {
            get
            {
                return maxVbemfTime;
            }
            set
            {
                maxVbemfTime = value;
                this.DoNotify();
            }
        }

        private string minVbemfTime;
        public string MinVbemfTime
        {
            get
            {
                return minVbemfTime;
            }
            set
            {
                minVbemfTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// SoftStartDelay, SoftStartDuty and SoftEndDuty have no option lists, so whatever text the
        /// caller writes is what a reader gets back.
        /// </summary>
        private string softStartDelay;
        public string SoftStartDelay
        {
            get
            {
                return softStartDelay;
            }
            set
            {
                softStartDelay = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Direction, DirectionIO and the Direction entry in DefTable are three separate stores;
        /// changing one does not update the others in this class.
        /// </summary>
        private string direction;
        public string Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
                this.DoNotify();
            }
        }

        private string directionIO;
        public string DirectionIO
        {
            get
            {
                return directionIO;
            }
            set
            {
                directionIO = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// DirectionTime has no option list and no link to Direction, so it keeps its value when
        /// Direction changes.
        /// </summary>
        private string directionTime;
        public string DirectionTime
        {
            get
            {
                return directionTime;
            }
            set
            {
                directionTime = value;
                this.DoNotify();
            }
        }

        private string softStartDuty;
        public string SoftStartDuty
        {
            get
            {
                return softStartDuty;
            }
            set
            {
                softStartDuty = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// No ordering between SoftStartDuty and SoftEndDuty is enforced; either may be greater,
        /// equal or null.
        /// </summary>
        private string softEndDuty;
        public string SoftEndDuty
        {
            get
            {
                return softEndDuty;
            }
            set
            {
                softEndDuty = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// LockTime, like the other time strings, carries no unit in this class; the text is stored
        /// and returned unchanged.
        /// </summary>
        private string lockTime;
        public string LockTime
        {
            get
            {
                return lockTime;
            }
            set
            {
                lockTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// BrakeTime is stored whatever IsBrake holds; the switch and this time are separate
        /// fields, so a time can stay set while IsBrake is false.
        /// </summary>
        private string brakeTime;
        public string BrakeTime
        {
            get
            {
                return brakeTime;
            }
            set
            {
                brakeTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// FanResetTime has no option list or switch beside it, so its value changes only by direct
        /// assignment.
        /// </summary>
        private string fanResetTime;
        public string FanResetTime
        {
            get
            {
                return fanResetTime;
            }
            set
            {
                fanResetTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// SpdCtrlMode is picked from SpdCtrlModeList by convention only; the setter accepts any
        /// string, including null.
        /// </summary>
        private string spdCtrlMode;
        public string SpdCtrlMode
        {
            get
            {
                return spdCtrlMode;
            }
            set
            {
                spdCtrlMode = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Kept as a string, unlike the int GearNum; turning it into a count means parsing, and
        /// null or blank text must be handled by the reader.
        /// </summary>
        private string motorPoles;
        public string MotorPoles
        {
            get
            {
                return motorPoles;
            }
            set
            {
                motorPoles = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// SpdCtrlDelay is kept whatever SpdCtrlMode holds; changing the mode does not clear or
        /// recompute it.
        /// </summary>
        private string spdCtrlDelay;
        public string SpdCtrlDelay
        {
            get
            {
                return spdCtrlDelay;
            }
            set
            {
                spdCtrlDelay = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// LcThreshold and LcDeGlitch are kept independently of the LcProtect switch, so they keep
        /// their text when LcProtect turns false.
        /// </summary>
        private string lcThreshold;
        public string LcThreshold
        {
            get
            {
                return lcThreshold;
            }
            set
            {
                lcThreshold = value;
                this.DoNotify();
            }
        }

        private string lcDeGlitch;
        public string LcDeGlitch
        {
            get
            {
                return lcDeGlitch;
            }
            set
            {
                lcDeGlitch = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Likewise independent of IsVbemfBrake: clearing the switch leaves this time unchanged.
        /// </summary>
        private string vbemfBrakeTime;
        public string VbemfBrakeTime
        {
            get
            {
                return vbemfBrakeTime;
            }
            set
            {
                vbemfBrakeTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// The three PID gains are separate properties with no combined update, so setting all
        /// three calls DoNotify three times, and code reacting to the first call can still read the
        /// old values of the other two.
        /// </summary>
        private string pid_KP;
        public string PID_KP
        {
            get
            {
                return pid_KP;
            }
            set
            {
                pid_KP = value;
                this.DoNotify();
            }
        }

        private string pid_KI;
        public string PID_KI
        {
            get
            {
                return pid_KI;
            }
            set
            {
                pid_KI = value;
                this.DoNotify();
            }
        }

        private string pid_KD;
        public string PID_KD
        {
            get
            {
                return pid_KD;
            }
            set
            {
                pid_KD = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Pid_Ctrl_Delay sits beside the gains but is written on its own, so it may change before,
        /// between or after the gain assignments.
        /// </summary>
        private string pid_Ctrl_Delay;
        public string Pid_Ctrl_Delay
        {
            get
            {
                return pid_Ctrl_Delay;
            }
            set
            {
                pid_Ctrl_Delay = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Out_Lim_Max_Def and Out_Lim_Min_Def are independent strings; no check keeps the minimum
        /// at or below the maximum.
        /// </summary>
        private string out_Lim_Max_Def;
        public string Out_Lim_Max_Def
        {
            get
            {
                return out_Lim_Max_Def;
            }
            set
            {
                out_Lim_Max_Def = value;
                this.DoNotify();
            }
        }

        private string out_Lim_Min_Def;
        public string Out_Lim_Min_Def
        {
            get
            {
                return out_Lim_Min_Def;
            }
            set
            {
                out_Lim_Min_Def = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// VSenseIO is stored whatever IsVSense holds, and its choices sit in VSenseIOList; neither
        /// the switch nor the list is consulted by this setter.
        /// </summary>
        private string vSenseIO;
        public string VSenseIO
        {
            get
            {
                return vSenseIO;
            }
            set
            {
                vSenseIO = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// WorkVolMax and WorkVolMin, like HighVRes and LowVRes below, are plain text pairs with no
        /// ordering or numeric check between them.
        /// </summary>
        private string workVolMax;
        public string WorkVolMax
        {
            get
            {
                return workVolMax;
            }
            set
            {
                workVolMax = value;
                this.DoNotify();
            }
        }

        private string workVolMin;
        public string WorkVolMin
        {
            get
            {
                return workVolMin;
            }
            set
            {
                workVolMin = value;
                this.DoNotify();
            }
        }

        private string highVRes;
        public string HighVRes
        {
            get
            {
                return highVRes;
            }
            set
            {
                highVRes = value;
                this.DoNotify();
            }
        }

        private string lowVRes;
        public string LowVRes
        {
            get
            {
                return lowVRes;
            }
            set
            {
                lowVRes = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// ISenseIO, OverCurrent, OverCurTime and SapIRes form a group with IsISense, yet each
        /// setter touches only its own field.
        /// </summary>
        private string iSenseIO;
        public string ISenseIO
        {
            get
            {
                return iSenseIO;
            }
            set
            {
                iSenseIO = value;
                this.DoNotify();
            }
        }

        private string overCurrent;
        public string OverCurrent
        {
            get
            {
                return overCurrent;
            }
            set
            {
                overCurrent = value;
                this.DoNotify();
            }
        }

        private string overCurTime;
        public string OverCurTime
        {
            get
            {
                return overCurTime;
            }
            set
            {
                overCurTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// SapIRes is stored as text; the setter does no parsing, so blank or non-numeric text is
        /// accepted and kept.
        /// </summary>
        private string sapIRes;
        public string SapIRes
        {
            get
            {
                return sapIRes;
            }
            set
            {
                sapIRes = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// UserCtrlMode and KeyIO each pair with an option list by name only; LongKeyTime has none
        /// and is kept even while IsLongKey is false.
        /// </summary>
        private string userCtrlMode;
        public string UserCtrlMode
        {
            get
            {
                return userCtrlMode;
            }
            set
            {
                userCtrlMode = value;
                this.DoNotify();
            }
        }

        private string keyIO;
        public string KeyIO
        {
            get
            {
                return keyIO;
            }
            set
            {
                keyIO = value;
                this.DoNotify();
            }
        }

        private string longKeyTime;
        public string LongKeyTime
        {
            get
            {
                return longKeyTime;
            }
            set
            {
                longKeyTime = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// ResolutionList can be replaced without Resolution being cleared, so the two may disagree
        /// until a caller sets both.
        /// </summary>
        private string resolution;
        public string Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                resolution = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// CurveIO, CurveIOType and CurveNum are three independent strings; CurveNum is not tied to
        /// the count of SpdCurvesList.
        /// </summary>
        private string curveIO;
        public string CurveIO
        {
            get
            {
                return curveIO;
            }
            set
            {
                curveIO = value;
                this.DoNotify();
            }
        }

        private string curveIOType;
        public string CurveIOType
        {
            get
            {
                return curveIOType;
            }
            set
            {
                curveIOType = value;
                this.DoNotify();
            }
        }

        private string curveNum;
        public string CurveNum
        {
            get
            {
                return curveNum;
            }
            set
            {
                curveNum = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// DebugIO keeps its text whether IsDebug is true or false, since the switch and the pin
        /// are separate fields.
        /// </summary>
        private string debugIO;
        public string DebugIO
        {
            get
            {
                return debugIO;
            }
            set
            {
                debugIO = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// FgOutIO and FgPolse are kept even while IsFgOut is false; FgPolse has no option list, so
        /// any text is stored.
        /// </summary>
        private string fgOutIO;
        public string FgOutIO
        {
            get
            {
                return fgOutIO;
            }
            set
            {
                fgOutIO = value;
                this.DoNotify();
            }
        }

        private string fgPolse;
        public string FgPolse
        {
            get
            {
                return fgPolse;
            }
            set
            {
                fgPolse = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Bool switches default to false, so each starts off until assigned; like the strings,
        /// they call DoNotify even when set to the value they already hold.
        /// </summary>
        private bool cptPwm;
        public bool CptPwm
        {
            get
            {
                return cptPwm;
            }
            set
            {
                cptPwm = value;
                this.DoNotify();
            }
        }

        private bool isBrake;
        public bool IsBrake
        {
            get
            {
                return isBrake;
            }
            set
            {
                isBrake = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// StartAgainstWind and StartPowerPreventRecoil are independent switches; setting one true
        /// does not clear the other.
        /// </summary>
        private bool startAgainstWind;
        public bool StartAgainstWind
        {
            get
            {
                return startAgainstWind;
            }
            set
            {
                startAgainstWind = value;
                this.DoNotify();
            }
        }

        private bool startPowerPreventRecoil;
        public bool StartPowerPreventRecoil
        {
            get
            {
                return startPowerPreventRecoil;
            }
            set
            {
                startPowerPreventRecoil = value;
                this.DoNotify();
            }
        }

        private bool lcProtect;
        public bool LcProtect
        {
            get
            {
                return lcProtect;
            }
            set
            {
                lcProtect = value;
                this.DoNotify();
            }
        }

        private bool isVbemfBrake;
        public bool IsVbemfBrake
        {
            get
            {
                return isVbemfBrake;
            }
            set
            {
                isVbemfBrake = value;
                this.DoNotify();
            }
        }

        private bool isVSense;
        public bool IsVSense
        {
            get
            {
                return isVSense;
            }
            set
            {
                isVSense = value;
                this.DoNotify();
            }
        }

        private bool isISense;
        public bool IsISense
        {
            get
            {
                return isISense;
            }
            set
            {
                isISense = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Unlike IsVSense and IsISense, IsTSense has no IO field or option list in this class.
        /// </summary>
        private bool isTSense;
        public bool IsTSense
        {
            get
            {
                return isTSense;
            }
            set
            {
                isTSense = value;
                this.DoNotify();
            }
        }

        private bool isLongKey;
        public bool IsLongKey
        {
            get
            {
                return isLongKey;
            }
            set
            {
                isLongKey = value;
                this.DoNotify();
            }
        }

        private bool isFgOut;
        public bool IsFgOut
        {
            get
            {
                return isFgOut;
            }
            set
            {
                isFgOut = value;
                this.DoNotify();
            }
        }

        private bool isDebug;
        public bool IsDebug
        {
            get
            {
                return isDebug;
            }
            set
            {
                isDebug = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Defaults to 0 and is the only int value; nothing here resizes GearSpeed when it changes,
        /// so the gear count and the number of rows can differ.
        /// </summary>
        private int gearNum;
        public int GearNum
        {
            get
            {
                return gearNum;
            }
            set
            {
                gearNum = value;
                this.DoNotify();
            }
        }
        #endregion

        #region 选项
        /// <summary>
        /// Starts as an empty list, so readers see no null unless a caller assigns one;
        /// List&lt;T&gt; raises no change events, so adding or removing items in place never
        /// reaches DoNotify, and the setter runs only when a new list is assigned.
        /// </summary>
        private List<string> sysFreqList = new List<string>();
        public List<string> SysFreqList
        {
            get
            {
                return sysFreqList;
            }
            // Accepts null: after SysFreqList = null the getter returns null, and the same holds
            // for every option list below.
            set
            {
                sysFreqList = value;
                this.DoNotify();
            }
        }

        private List<string> mosCtrlList = new List<string>();
        public List<string> MosCtrlList
        {
            get
            {
                return mosCtrlList;
            }
            set
            {
                mosCtrlList = value;
                this.DoNotify();
            }
        }

        private List<string> pwmHighSideOutputList = new List<string>();
        public List<string> PwmHighSideOutputList
        {
            get
            {
                return pwmHighSideOutputList;
            }
            set
            {
                pwmHighSideOutputList = value;
                this.DoNotify();
            }
        }

        private List<string> pwmLowSideOutputList = new List<string>();
        public List<string> PwmLowSideOutputList
        {
            get
            {
                return pwmLowSideOutputList;
            }
            set
            {
                pwmLowSideOutputList = value;
                this.DoNotify();
            }
        }

        private List<string> bemfDetcModeList = new List<string>();
        public List<string> BemfDetcModeList
        {
            get
            {
                return bemfDetcModeList;
            }
            set
            {
                bemfDetcModeList = value;
                this.DoNotify();
            }
        }

        private List<string> bemfDetcGlitchList = new List<string>();
        public List<string> BemfDetcGlitchList
        {
            get
            {
                return bemfDetcGlitchList;
            }
            set
            {
                bemfDetcGlitchList = value;
                this.DoNotify();
            }
        }

        private List<string> delayComAngleList = new List<string>();
        public List<string> DelayComAngleList
        {
            get
            {
                return delayComAngleList;
            }
            set
            {
                delayComAngleList = value;
                this.DoNotify();
            }
        }

        private List<string> demagnetizationTimeList = new List<string>();
        public List<string> DemagnetizationTimeList
        {
            get
            {
                return demagnetizationTimeList;
            }
            set
            {
                demagnetizationTimeList = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Replacing DirectionList does not touch Direction; a caller that swaps lists must set the
        /// value too if it should match.
        /// </summary>
        private List<string> directionList = new List<string>();
        public List<string> DirectionList
        {
            get
            {
                return directionList;
            }
            set
            {
                directionList = value;
                this.DoNotify();
            }
        }

        private List<string> directionIOList = new List<string>();
        public List<string> DirectionIOList
        {
            get
            {
                return directionIOList;
            }
            set
            {
                directionIOList = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Assigning the same list instance again still calls DoNotify, as the setter compares
        /// nothing; that applies to every list and collection here.
        /// </summary>
        private List<string> spdCtrlModeList = new List<string>();
        public List<string> SpdCtrlModeList
        {
            get
            {
                return spdCtrlModeList;
            }
            set
            {
                spdCtrlModeList = value;
                this.DoNotify();
            }
        }

        private List<string> lcDeGlitchList = new List<string>();
        public List<string> LcDeGlitchList
        {
            get
            {
                return lcDeGlitchList;
            }
            set
            {
                lcDeGlitchList = value;
                this.DoNotify();
            }
        }

        private List<string> vSenseIOList = new List<string>();
        public List<string> VSenseIOList
        {
            get
            {
                return vSenseIOList;
            }
            set
            {
                vSenseIOList = value;
                this.DoNotify();
            }
        }

        private List<string> iSenseIOList = new List<string>();
        public List<string> ISenseIOList
        {
            get
            {
                return iSenseIOList;
            }
            set
            {
                iSenseIOList = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// UserCtrlModeList can be swapped without UserCtrlMode, KeyIO or LongKeyTime changing,
        /// since each setter writes only its own field.
        /// </summary>
        private List<string> userCtrlModeList = new List<string>();
        public List<string> UserCtrlModeList
        {
            get
            {
                return userCtrlModeList;
            }
            set
            {
                userCtrlModeList = value;
                this.DoNotify();
            }
        }

        private List<string> keyIOList = new List<string>();
        public List<string> KeyIOList
        {
            get
            {
                return keyIOList;
            }
            set
            {
                keyIOList = value;
                this.DoNotify();
            }
        }

        private List<string> resolutionList = new List<string>();
        public List<string> ResolutionList
        {
            get
            {
                return resolutionList;
            }
            set
            {
                resolutionList = value;
                this.DoNotify();
            }
        }

        private List<string> curveIOList = new List<string>();
        public List<string> CurveIOList
        {
            get
            {
                return curveIOList;
            }
            set
            {
                curveIOList = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// The only option list not named after a value property here; no code in this class pairs
        /// it with any value.
        /// </summary>
        private List<string> ioTypeList = new List<string>();
        public List<string> IoTypeList
        {
            get
            {
                return ioTypeList;
            }
            set
            {
                ioTypeList = value;
                this.DoNotify();
            }
        }

        private List<string> curveNumList = new List<string>();
        public List<string> CurveNumList
        {
            get
            {
                return curveNumList;
            }
            set
            {
                curveNumList = value;
                this.DoNotify();
            }
        }

        private List<string> debugIOList = new List<string>();
        public List<string> DebugIOList
        {
            get
            {
                return debugIOList;
            }
            set
            {
                debugIOList = value;
                this.DoNotify();
            }
        }

        private List<string> fgOutIOList = new List<string>();
        public List<string> FgOutIOList
        {
            get
            {
                return fgOutIOList;
            }
            set
            {
                fgOutIOList = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// The only option list of int, matching GearNum's type; like the others it may hold values
        /// GearNum is never set to, and vice versa.
        /// </summary>
        private List<int> gearNumList = new List<int>();
        public List<int> GearNumList
        {
            get
            {
                return gearNumList;
            }
            set
            {
                gearNumList = value;
                this.DoNotify();
            }
        }
        #endregion

        #region 档位、曲线与默认引脚
        /// <summary>
        /// ObservableCollection raises CollectionChanged on Add, Remove and Clear, so row changes
        /// are reported without this setter; a row's Speed edits go through that KeySpd's DoNotify,
        /// while Gear edits go through neither.
        /// </summary>
        private ObservableCollection<KeySpd> gearSpeed = new ObservableCollection<KeySpd>();
        public ObservableCollection<KeySpd> GearSpeed
        {
            get
            {
                return gearSpeed;
            }
            set
            {
                gearSpeed = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// Same collection behavior as GearSpeed: adding or removing curves raises
        /// CollectionChanged, and only replacing the whole collection calls DoNotify.
        /// </summary>
        private ObservableCollection<SpdCurves> spdCurvesList = new ObservableCollection<SpdCurves>();
        public ObservableCollection<SpdCurves> SpdCurvesList
        {
            get
            {
                return spdCurvesList;
            }
            set
            {
                spdCurvesList = value;
                this.DoNotify();
            }
        }

        /// <summary>
        /// 功能名称（Key、Curve、VSense、ISense、FG、Direction）对应的默认引脚
        /// </summary>
        private Dictionary<string, string> defTable = new Dictionary<string, string>();
        /// <summary>
        /// Dictionary raises no change events, so DefTable[name] = pin in place never calls
        /// DoNotify; reading an absent name throws KeyNotFoundException, so TryGetValue suits names
        /// that may be missing, and Add with an existing name throws ArgumentException.
        /// </summary>
        public Dictionary<string, string> DefTable
        {
            get
            {
                return defTable;
            }
            set
            {
                // Assigning a new dictionary is the only path by which a DefTable change reaches
                // DoNotify.
                defTable = value;
                this.DoNotify();
            }
        }
        #endregion
    }
}
