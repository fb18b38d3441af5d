/*
 * Copies one named set of motor parameter values from an embedded XML resource onto a MotorParas
 * object the caller already holds. GetAppType loads and parses the whole resource on every call.
 * It finds the first child of the Config root whose Name attribute equals the requested type, then
 * walks that element's children and assigns each child's Value attribute to the MotorParas
 * property its Name selects. Properties the chosen set does not mention keep whatever the caller's
 * object already held, so the call acts as an overlay rather than a reset.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using BLDC_CTRL1.Models;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// Holds no state beyond the resource name, so one instance serves any number of GetAppType
    /// calls without carrying anything from one call to the next.
    /// </summary>
    public class MF324AppHelper
    {
        /// <summary>
        /// Manifest resource name built from the assembly's simple name plus the Sources folder and
        /// file name. The lookup only succeeds if the embedded file's manifest name has exactly
        /// this form, matched case-sensitively.
        /// </summary>
        string config = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Sources.MF324AppConfigs.xml";

        /// <summary>
        /// AppType is compared with the Name attribute of each child of Config, and motorParas is
        /// changed in place with nothing returned. If no set matches, the object is left untouched
        /// and the method still returns normally.
        /// </summary>
        public void GetAppType(string AppType, MotorParas motorParas)
        {
            // GetManifestResourceStream yields null when no resource has the name in config.
            // XmlReader.Create then throws ArgumentNullException before any property has been
            // changed.
            Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);
            XmlReaderSettings xrs = new XmlReaderSettings();
            // Comment nodes are dropped while loading. This matters because every child node below
            // is cast straight to XmlElement, and a comment node would make that cast throw
            // InvalidCastException.
            xrs.IgnoreComments = true;
            // With CloseInput set, closing the reader at the end also closes the resource stream,
            // so the stream needs no separate close.
            xrs.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(xmlStream, xrs);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            // SelectSingleNode with the bare name Config selects the document's root element only
            // if it is named Config. Otherwise it returns null, and reading ChildNodes throws
            // NullReferenceException.
            foreach (var configs in doc.SelectSingleNode("Config").ChildNodes)
            {
                XmlElement configType = (XmlElement)configs;
                // The == comparison is ordinal and case-sensitive, so an AppType of "fan" would
                // not match a set named "Fan".
                if (configType.GetAttribute("Name") == AppType)
                {
                    foreach (var appNode in configType.ChildNodes)
                    {
                        XmlElement AppElem = (XmlElement)appNode;
                        // Each child's Name is tested against the known parameter names in turn. A
                        // name that matches none of the branches is ignored, and if the same name
                        // appears twice in one set, the later Value overwrites the earlier one.
                        if (AppElem.GetAttribute("Name") == "SysFreq")
                        {
                            motorParas.SysFreq = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PwmFreq")
                        {
                            motorParas.PwmFreq = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "CptPwm")
                        {
                            // Convert.ToBoolean accepts only true or false, in any letter case and
                            // with surrounding white space. A missing Value attribute or any other
                            // text throws FormatException, and any properties assigned before it
                            // stay changed. The same holds for every Boolean property below.
                            motorParas.CptPwm = Convert.ToBoolean(AppElem.GetAttribute("Value"));
                        }
                        else if (AppElem.GetAttribute("Name") == "DeadTime")
                        {
                            motorParas.DeadTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "MosCtrl")
                        {
                            motorParas.MosCtrl = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PwmHighSideOutput")
                        {
                            motorParas.PwmHighSideOutput = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PwmLowSideOutput")
                        {
                            motorParas.PwmLowSideOutput = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "BemfDetcMode")
                        {
                            motorParas.BemfDetcMode = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "BemfDetcGlitch")
                        {
                            motorParas.BemfDetcGlitch = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "DelayComAngle")
                        {
                            motorParas.DelayComAngle = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "DemagnetizationTime")
                        {
                            motorParas.DemagnetizationTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "MaxVbemfTime")
                        {
                            motorParas.MaxVbemfTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "MinVbemfTime")
                        {
                            motorParas.MinVbemfTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "Direction")
                        {
                            motorParas.Direction = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "DirectionIO")
                        {
                            motorParas.DirectionIO = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "DirectionTime")
                        {
                            motorParas.DirectionTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "SoftStartDuty")
                        {
                            motorParas.SoftStartDuty = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "SoftEndDuty")
                        {
                            motorParas.SoftEndDuty = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "SoftStartDelay")
                        {
                            motorParas.SoftStartDelay = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "LockTime")
                        {
                            motorParas.LockTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "IsBrake")
                        {
                            motorParas.IsBrake = Convert.ToBoolean(AppElem.GetAttribute("Value"));
                        }
                        else if (AppElem.GetAttribute("Name") == "BrakeTime")
                        {
                            motorParas.BrakeTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "FanResetTime")
                        {
                            motorParas.FanResetTime = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "SpdCtrlMode")
                        {
                            motorParas.SpdCtrlMode = AppElem.GetAttribute("Value");
                        }

                        else if (AppElem.GetAttribute("Name") == "MotorPoles")
                        {
                            motorParas.MotorPoles = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "StartAgainstWind")
                        {
                            motorParas.StartAgainstWind = Convert.ToBoolean(AppElem.GetAttribute("Value"));
                        }
                        else if (AppElem.GetAttribute("Name") == "StartPowerPreventRecoil")
                        {
                            motorParas.StartPowerPreventRecoil = Convert.ToBoolean(AppElem.GetAttribute("Value"));
                        }
                        else if (AppElem.GetAttribute("Name") == "SpdCtrlDelay")
                        {
                            motorParas.SpdCtrlDelay = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "LcProtect")
                        {
                            motorParas.LcProtect = Convert.ToBoolean(AppElem.GetAttribute("Value"));
                        }
                        else if (AppElem.GetAttribute("Name") == "LcThreshold")
                        {
                            motorParas.LcThreshold = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "LcDeGlitch")
                        {
                            motorParas.LcDeGlitch = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PID_KP")
                        {
                            motorParas.PID_KP = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PID_KI")
                        {
                            motorParas.PID_KI = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PID_KD")
                        {
                            motorParas.PID_KD = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "PID_CTRL_DELAY")
                        {
                            // The XML uses upper-case names such as PID_CTRL_DELAY,
                            // OUT_LIM_MAX_DEF and OUT_LIM_MIN_DEF, while the properties use mixed
                            // case. Adding an entry means keeping both spellings in step by hand.
                            motorParas.Pid_Ctrl_Delay = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "OUT_LIM_MAX_DEF")
                        {
                            motorParas.Out_Lim_Max_Def = AppElem.GetAttribute("Value");
                        }
                        else if (AppElem.GetAttribute("Name") == "OUT_LIM_MIN_DEF")
                        {
                            motorParas.Out_Lim_Min_Def = AppElem.GetAttribute("Value");
                        }
                    }
                    // Only the first set with the requested name is applied; later sets with the
                    // same name are never read.
                    break;
                }
            }
            // Reached only on the normal path; an exception from loading, casting or
            // Convert.ToBoolean leaves this line unreached.
            xmlReader.Close();
        }
    }
}
