/*
 * Reads chip and package configurations from an embedded XML resource nested as Config, then chip
 * elements, then package elements, then named parameter elements. GetPackages lists the package
 * names under one chip. GetMotorArgs builds a fresh MotorParas for one chip and package: scalar
 * defaults come from Value attributes, selectable options from child elements, and pin defaults go
 * into DefTable. The three remaining methods each pull one slice of the same package (gear speeds,
 * curve points or input pin options) for a mode the caller passes in. Every method reloads and
 * parses the resource on each call, sharing nothing but the resource name.
 */
using BLDC_CTRL1.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Xml;
namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// Carries only the resource name, so calls never see each other's results, and each list,
    /// collection or MotorParas returned is new and belongs to the caller.
    /// </summary>
    public class MF324BldcHelper
    {
        /// <summary>
        /// Uses the same naming scheme as MF324AppHelper's resource but points at a different
        /// embedded file, the per-chip, per-package data that all five methods below read.
        /// </summary>
        string config = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Sources.MF324BldcConfigs.xml";

        /// <summary>
        /// Returns the Name attribute of every child of the first chip element whose Name equals
        /// chipName, in document order with duplicates kept. An unknown chip gives an empty list,
        /// not null.
        /// </summary>
        public List<string> GetPackages(string chipName)
        {
            List<string> PackageList = new List<string>();
            // If no embedded resource has exactly the name in config, this stream is null and
            // XmlReader.Create throws ArgumentNullException; the same applies in every method
            // below.
            Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);

            XmlReaderSettings xrs = new XmlReaderSettings();
            // Comments are skipped so that each child node met below is an element; the direct
            // casts to XmlElement would throw InvalidCastException on a comment node. These reader
            // settings are repeated in every method, and CloseInput lets the final Close also
            // close the stream.
            xrs.IgnoreComments = true;
            xrs.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(xmlStream, xrs);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            // Requires the document root to be named Config; otherwise SelectSingleNode returns
            // null and ChildNodes throws NullReferenceException.
            foreach (var configs in doc.SelectSingleNode("Config").ChildNodes)
            {
                XmlElement configType = (XmlElement)configs;
                if (configType.GetAttribute("Name") == chipName)
                {
                    foreach (var chip in configType.ChildNodes)
                    {
                        XmlElement _chipPackage = (XmlElement)chip;
                        // These are the same Name values that GetMotorArgs and the other lookups
                        // compare against their packName argument.
                        PackageList.Add(_chipPackage.GetAttribute("Name"));
                    }
                    // Stops after the first chip with a matching name, so packages under a later
                    // chip with the same name are not listed.
                    break;
                }
            }
            xmlReader.Close();
            return PackageList;
        }

        /// <summary>
        /// Builds a new MotorParas from one package: chipName and packName pick the chip and
        /// package by their Name attributes, and each parameter element under the package is routed
        /// by its Name. If either name is not found, the object comes back holding only what
        /// MotorParas sets on construction. This method recognises more names than GetAppType, such
        /// as IsVbemfBrake, the sense inputs and the user-control entries.
        /// </summary>
        public MotorParas GetMotorArgs(string chipName, string packName)
        {
            MotorParas motorParas = new MotorParas();
            Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);
            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.IgnoreComments = true;
            xrs.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(xmlStream, xrs);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            foreach (var configs in doc.SelectSingleNode("Config").ChildNodes)
            {
                XmlElement configType = (XmlElement)configs;
                // Only the first chip with this name is searched, because of the break after its
                // package loop. The package loop itself does not stop at a match, so a second
                // package with the same name would be applied on top, appending more options to
                // the lists and overwriting scalars.
                if (configType.GetAttribute("Name") == chipName)
                {
                    foreach (var packages in configType.ChildNodes)
                    {
                        XmlElement package = (XmlElement)packages;
                        if (package.GetAttribute("Name") == packName)
                        {
                            foreach (var items in package.ChildNodes)
                            {
                                XmlElement ele = (XmlElement)items;
                                #region MOSDRV模块
                                // The #region lines only group the branches; the if/else-if chain
                                // runs unbroken across them. Each parameter element therefore
                                // triggers at most one branch, and an element whose Name is in
                                // none of them is skipped.
                                if (ele.GetAttribute("Name") == "SysFreq")
                                {
                                    // List-type parameters follow this pattern: each child
                                    // element's text becomes one selectable option in document
                                    // order, and the element's own Value attribute is stored
                                    // separately as the default. The options and the default are
                                    // read independently of each other. MosCtrl, the PWM outputs,
                                    // the BEMF options, Direction, SpdCtrlMode, LcDeGlitch,
                                    // UserCtrlMode and Resolution work the same way.
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.SysFreqList.Add(subelem.InnerText);
                                    }
                                    motorParas.SysFreq = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PwmFreq")
                                {
                                    motorParas.PwmFreq = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "CptPwm")
                                {
                                    // Convert.ToBoolean throws FormatException unless Value reads
                                    // true or false, in any case. A missing attribute throws as
                                    // well, which aborts the whole load. This applies to every
                                    // Boolean flag in this chain.
                                    motorParas.CptPwm = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "DeadTime")
                                {
                                    motorParas.DeadTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "MosCtrl")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.MosCtrlList.Add(subelem.InnerText);
                                    }
                                    motorParas.MosCtrl = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PwmHighSideOutput")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.PwmHighSideOutputList.Add(subelem.InnerText);
                                    }
                                    motorParas.PwmHighSideOutput = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PwmLowSideOutput")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.PwmLowSideOutputList.Add(subelem.InnerText);
                                    }
                                    motorParas.PwmLowSideOutput = ele.GetAttribute("Value");
                                }
                                #endregion

                                #region BEMFDETC模块
                                else if (ele.GetAttribute("Name") == "BemfDetcMode")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.BemfDetcModeList.Add(subelem.InnerText);
                                    }
                                    motorParas.BemfDetcMode = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "BemfDetcGlitch")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.BemfDetcGlitchList.Add(subelem.InnerText);
                                    }
                                    motorParas.BemfDetcGlitch = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "DelayComAngle")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.DelayComAngleList.Add(subelem.InnerText);
                                    }
                                    motorParas.DelayComAngle = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "DemagnetizationTime")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.DemagnetizationTimeList.Add(subelem.InnerText);
                                    }
                                    motorParas.DemagnetizationTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "MaxVbemfTime")
                                {
                                    motorParas.MaxVbemfTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "MinVbemfTime")
                                {
                                    motorParas.MinVbemfTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "SoftStartDelay")
                                {
                                    motorParas.SoftStartDelay = ele.GetAttribute("Value");
                                }
                                #endregion

                                #region MOTCON模块
                                else if (ele.GetAttribute("Name") == "Direction")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.DirectionList.Add(subelem.InnerText);
                                    }
                                    motorParas.Direction = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "DirectionIO")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        // Only the options and the default pin are loaded here.
                                        // DirectionIO itself is not set from Value:
                                        // SelectDirectionFunction takes the default from DefTable.
                                        motorParas.DirectionIOList.Add(subelem.InnerText);

                                    }
                                    // DefTable receives pin defaults under short keys that differ
                                    // from the element names. DirectionIO is stored as Direction,
                                    // and further down VSenseIO, ISenseIO, KeyIO, PwmInIO and
                                    // FgOutIO become VSense, ISense, Key, Curve and FG.
                                    motorParas.DefTable.Add("Direction", ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "DirectionTime")
                                {
                                    motorParas.DirectionTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "SoftStartDuty")
                                {
                                    motorParas.SoftStartDuty = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "SoftEndDuty")
                                {
                                    motorParas.SoftEndDuty = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "LockTime")
                                {
                                    motorParas.LockTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "IsBrake")
                                {
                                    motorParas.IsBrake = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "BrakeTime")
                                {
                                    motorParas.BrakeTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "FanResetTime")
                                {
                                    motorParas.FanResetTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "SpdCtrlMode")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.SpdCtrlModeList.Add(subelem.InnerText);
                                    }
                                    // SpdCtrlMode must come before GearNum and Curves in the
                                    // package, because those branches compare
                                    // motorParas.SpdCtrlMode with OPENLOOP at the moment they run.
                                    // If the XML lists it later, they see the value MotorParas
                                    // held before and pick the attribute for that value.
                                    motorParas.SpdCtrlMode = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "StartAgainstWind")
                                {
                                    motorParas.StartAgainstWind = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "StartPowerPreventRecoil")
                                {
                                    motorParas.StartPowerPreventRecoil = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "MotorPoles")
                                {
                                    motorParas.MotorPoles = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "SpdCtrlDelay")
                                {
                                    motorParas.SpdCtrlDelay = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "LcProtect")
                                {
                                    motorParas.LcProtect = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "LcThreshold")
                                {
                                    motorParas.LcThreshold = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "LcDeGlitch")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.LcDeGlitchList.Add(subelem.InnerText);
                                    }
                                    motorParas.LcDeGlitch = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "IsVbemfBrake")
                                {
                                    motorParas.IsVbemfBrake = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "VbemfBrakeTime")
                                {
                                    motorParas.VbemfBrakeTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PID_KP")
                                {
                                    motorParas.PID_KP = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PID_KI")
                                {
                                    motorParas.PID_KI = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PID_KD")
                                {
                                    motorParas.PID_KD = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "PID_CTRL_DELAY")
                                {
                                    motorParas.Pid_Ctrl_Delay = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "OUT_LIM_MAX_DEF")
                                {
                                    motorParas.Out_Lim_Max_Def = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "OUT_LIM_MIN_DEF")
                                {
                                    motorParas.Out_Lim_Min_Def = ele.GetAttribute("Value");
                                }
                                #endregion

                                #region ADCDRV模块
                                else if (ele.GetAttribute("Name") == "IsVSense")
                                {
                                    motorParas.IsVSense = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "VSenseIO")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.VSenseIOList.Add(subelem.InnerText);
                                    }
                                    // Unlike KeyIO and PwmInIO, the sense pins keep their default
                                    // only in DefTable; no MotorParas property receives it here.
                                    motorParas.DefTable.Add("VSense", ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "WorkVolMax")
                                {
                                    motorParas.WorkVolMax = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "WorkVolMin")
                                {
                                    motorParas.WorkVolMin = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "HighVRes")
                                {
                                    motorParas.HighVRes = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "LowVRes")
                                {
                                    motorParas.LowVRes = ele.GetAttribute("Value");
                                }

                                else if (ele.GetAttribute("Name") == "IsISense")
                                {
                                    motorParas.IsISense = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "ISenseIO")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.ISenseIOList.Add(subelem.InnerText);
                                    }
                                    motorParas.DefTable.Add("ISense", ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "OverCurrent")
                                {
                                    motorParas.OverCurrent = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "OverCurTime")
                                {
                                    motorParas.OverCurTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "SapIRes")
                                {
                                    motorParas.SapIRes = ele.GetAttribute("Value");
                                }

                                else if (ele.GetAttribute("Name") == "IsTSense")
                                {
                                    motorParas.IsTSense = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                #endregion

                                #region USER_CONTROL
                                else if (ele.GetAttribute("Name") == "UserCtrlMode")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.UserCtrlModeList.Add(subelem.InnerText);
                                    }
                                    motorParas.UserCtrlMode = ele.GetAttribute("Value");

                                }
                                else if (ele.GetAttribute("Name") == "KeyIO")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.KeyIOList.Add(subelem.InnerText);
                                    }
                                    motorParas.KeyIO = ele.GetAttribute("Value");
                                    // The KeyIO default goes both to the KeyIO property and to
                                    // DefTable under Key, so the two start equal but are separate
                                    // values; changing one later does not change the other.
                                    motorParas.DefTable.Add("Key", ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "IsLongKey")
                                {
                                    motorParas.IsLongKey = Convert.ToBoolean(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "LongKeyTime")
                                {
                                    motorParas.LongKeyTime = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "GearNum")
                                {
                                    // Gears are numbered by position, starting at 1 because i is
                                    // incremented before use. Three gear children give Gear values
                                    // "1", "2" and "3", whatever attributes they carry.
                                    int i = 0;
                                    foreach (XmlNode gear in ele.ChildNodes)
                                    {
                                        i++;
                                        XmlElement gearElem = (XmlElement)gear;
                                        // Only the exact text OPENLOOP selects Duty; any other
                                        // mode, including an unset one, takes RPM. For example, a
                                        // first gear carrying Duty="30" and RPM="1200" becomes
                                        // Gear "1", Speed "30" in open-loop mode and Speed "1200"
                                        // otherwise.
                                        if (motorParas.SpdCtrlMode == "OPENLOOP")
                                        {
                                            motorParas.GearSpeed.Add(new KeySpd() { Gear = i.ToString(), Speed = gearElem.GetAttribute("Duty") });
                                        }
                                        else
                                        {
                                            motorParas.GearSpeed.Add(new KeySpd() { Gear = i.ToString(), Speed = gearElem.GetAttribute("RPM") });
                                        }

                                        // Each gear child's text must parse as an Int32, otherwise
                                        // Convert.ToInt32 throws FormatException. GearNumList gets
                                        // one integer per gear child, so it grows in step with
                                        // GearSpeed.
                                        motorParas.GearNumList.Add(Convert.ToInt32(gear.InnerText));
                                    }
                                    // The Value attribute is parsed as an integer as well; if the
                                    // attribute is absent, GetAttribute gives an empty string,
                                    // which Convert.ToInt32 rejects with FormatException.
                                    motorParas.GearNum = Convert.ToInt32(ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "Resolution")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.ResolutionList.Add(subelem.InnerText);
                                    }
                                    motorParas.Resolution = ele.GetAttribute("Value");
                                }

                                else if (ele.GetAttribute("Name") == "PwmInIO")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.CurveIOList.Add(subelem.InnerText);
                                    }
                                    // The PWM input pin's options and default land in the
                                    // Curve-named properties. The ADC pin options are not handled
                                    // in this chain and are read only by GetCurveIOCtrlArgs.
                                    motorParas.CurveIO = ele.GetAttribute("Value");
                                    motorParas.DefTable.Add("Curve", ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "PwmIOType")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.IoTypeList.Add(subelem.InnerText);
                                    }
                                    motorParas.CurveIOType = ele.GetAttribute("Value");
                                }
                                else if (ele.GetAttribute("Name") == "Curves")
                                {

                                    // CurveNumList always gets the eleven strings "1" to "11" (i
                                    // runs from 1 while below 12), however many curve points the
                                    // XML holds.
                                    for (int i = 1; i < 12; i++)
                                    {
                                        motorParas.CurveNumList.Add(i.ToString());
                                    }
                                    foreach (var subitem in ele.ChildNodes)
                                    {
                                        XmlElement item = (XmlElement)subitem;
                                        // Same mode rule as GearNum: OPENLOOP reads OUT_Duty and
                                        // any other mode reads OUT_RPM, both into RpmTarget, so in
                                        // open-loop mode RpmTarget carries the duty text.
                                        if (motorParas.SpdCtrlMode == "OPENLOOP")
                                        {
                                            motorParas.SpdCurvesList.Add(new SpdCurves() { InSeries = item.GetAttribute("Series"), RpmTarget = item.GetAttribute("OUT_Duty") });
                                        }
                                        else
                                        {
                                            motorParas.SpdCurvesList.Add(new SpdCurves() { InSeries = item.GetAttribute("Series"), RpmTarget = item.GetAttribute("OUT_RPM") });
                                        }

                                    }
                                    // CurveNum is kept as the raw Value text, while GearNum above
                                    // is parsed to an integer.
                                    motorParas.CurveNum = ele.GetAttribute("Value");

                                }
                                #endregion

                                #region DEBUG模块
                                else if (ele.GetAttribute("Name") == "DebugIO")
                                {
                                    // Only options are collected for the debug pin; the element's
                                    // Value attribute is not read.
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.DebugIOList.Add(subelem.InnerText);
                                    }
                                }
                                #endregion

                                #region FG模块
                                else if (ele.GetAttribute("Name") == "FgOutIO")
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        motorParas.FgOutIOList.Add(subelem.InnerText);
                                    }
                                    motorParas.DefTable.Add("FG", ele.GetAttribute("Value"));
                                }
                                else if (ele.GetAttribute("Name") == "FgPolse")
                                {
                                    motorParas.FgPolse = ele.GetAttribute("Value");
                                }
                                #endregion
                            }
                        }
                    }
                    // Ends the search after the first chip with a matching name, whether or not
                    // the package was found under it.
                    break;
                }
            }
            // Reached only when nothing above threw; it closes the reader and, through CloseInput,
            // the resource stream.
            xmlReader.Close();
            return motorParas;
        }

        /// <summary>
        /// 用户键控制参数
        /// </summary>
        public ObservableCollection<KeySpd> GetKeySpdCtrlArgs(string chipName, string packName, string ctrlMode)
        {
            // Reads only the GearNum entry of the chosen package and returns one KeySpd per gear
            // child. The caller supplies ctrlMode instead of it coming from the package's
            // SpdCtrlMode, so the same package can be read for either mode.
            Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);
            // Returned as built; it stays empty when the chip, the package or the GearNum entry is
            // absent.
            ObservableCollection<KeySpd> keyValuePairs = new ObservableCollection<KeySpd>();
            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.IgnoreComments = true;
            xrs.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(xmlStream, xrs);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            // There is no break, so every chip and package with matching names adds its gears, and
            // duplicates appear twice.
            foreach (var configs in doc.SelectSingleNode("Config").ChildNodes)
            {
                XmlElement configType = (XmlElement)configs;
                if (configType.GetAttribute("Name") == chipName)
                {
                    foreach (var packages in configType.ChildNodes)
                    {
                        XmlElement package = (XmlElement)packages;
                        if (package.GetAttribute("Name") == packName)
                        {
                            foreach (var items in package.ChildNodes)
                            {
                                XmlElement ele = (XmlElement)items;
                                if (ele.GetAttribute("Name") == "GearNum")
                                {
                                    foreach (var item in ele.ChildNodes)
                                    {
                                        XmlElement subitem = (XmlElement)item;
                                        // Only the exact text OPENLOOP selects Duty; every other
                                        // ctrlMode, including null, selects RPM.
                                        if (ctrlMode == "OPENLOOP")
                                        {
                                            // Gear comes from each child's Gear attribute, not
                                            // from its position as in GetMotorArgs. If those
                                            // attributes do not run 1, 2, 3, the two methods label
                                            // the same gears differently.
                                            keyValuePairs.Add(new KeySpd() { Gear = subitem.GetAttribute("Gear"), Speed = subitem.GetAttribute("Duty") });
                                        }
                                        else
                                        {
                                            keyValuePairs.Add(new KeySpd() { Gear = subitem.GetAttribute("Gear"), Speed = subitem.GetAttribute("RPM") });
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            xmlReader.Close();
            return keyValuePairs;
        }

        /// <summary>
        /// 曲线控制参数
        /// </summary>
        public ObservableCollection<SpdCurves> GetCurveSpdCtrlArgs(string chipName, string packName, string ctrlMode)
        {
            // Uses the same search as GetKeySpdCtrlArgs but over the Curves entry, returning one
            // SpdCurves per curve point with InSeries from Series. None of these loops break
            // either, so every matching chip, package and Curves element adds its points.
            Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);
            ObservableCollection<SpdCurves> spdCurves = new ObservableCollection<SpdCurves>();
            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.IgnoreComments = true;
            xrs.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(xmlStream, xrs);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            foreach (var configs in doc.SelectSingleNode("Config").ChildNodes)
            {
                XmlElement configType = (XmlElement)configs;
                if (configType.GetAttribute("Name") == chipName)
                {
                    foreach (var packages in configType.ChildNodes)
                    {
                        XmlElement package = (XmlElement)packages;
                        if (package.GetAttribute("Name") == packName)
                        {
                            foreach (var items in package.ChildNodes)
                            {
                                XmlElement ele = (XmlElement)items;
                                if (ele.GetAttribute("Name") == "Curves")
                                {
                                    foreach (var item in ele.ChildNodes)
                                    {
                                        XmlElement subitem = (XmlElement)item;
                                        if (ctrlMode == "OPENLOOP")
                                        {
                                            spdCurves.Add(new SpdCurves() { InSeries = subitem.GetAttribute("Series"), RpmTarget = subitem.GetAttribute("OUT_Duty") });
                                        }
                                        else
                                        {
                                            spdCurves.Add(new SpdCurves() { InSeries = subitem.GetAttribute("Series"), RpmTarget = subitem.GetAttribute("OUT_RPM") });
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            xmlReader.Close();
            // Empty when nothing matches. ctrlMode filters no points; it only picks whether
            // OUT_Duty or OUT_RPM fills RpmTarget.
            return spdCurves;
        }

        /// <summary>
        /// 曲线IO支持选项
        /// </summary>
        public List<string> GetCurveIOCtrlArgs(string chipName, string packName, string userMode)
        {
            // Returns the pin options for the curve input of the given user mode, one string per
            // child element. The default pin is not returned; GetMotorArgs keeps the PWM default
            // in CurveIO and in DefTable under Curve.
            Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);
            List<string> ios = new List<string>();
            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.IgnoreComments = true;
            xrs.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(xmlStream, xrs);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            foreach (var configs in doc.SelectSingleNode("Config").ChildNodes)
            {
                XmlElement configType = (XmlElement)configs;
                if (configType.GetAttribute("Name") == chipName)
                {
                    foreach (var packages in configType.ChildNodes)
                    {
                        XmlElement package = (XmlElement)packages;
                        if (package.GetAttribute("Name") == packName)
                        {
                            string ioname = "";
                            // Exact, case-sensitive match: PWM selects the PwmInIO entry and ADC
                            // selects AdcInIO, so "pwm" or "adc" in lower case selects neither of
                            // them.
                            if (userMode == "PWM")
                            {
                                ioname = "PwmInIO";
                            }
                            else if (userMode == "ADC")
                            {
                                ioname = "AdcInIO";
                            }
                            foreach (var items in package.ChildNodes)
                            {
                                XmlElement ele = (XmlElement)items;
                                if (ele.GetAttribute("Name") == ioname)
                                {
                                    foreach (XmlNode subelem in ele.ChildNodes)
                                    {
                                        // Each child's text is appended in document order, in the
                                        // same way GetMotorArgs fills CurveIOList for the PWM
                                        // entry.
                                        ios.Add(subelem.InnerText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            xmlReader.Close();
            return ios;
        }
    }
}
