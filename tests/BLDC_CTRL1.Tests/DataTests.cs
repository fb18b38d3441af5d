/*
 * Checks the built-in MF324 data that the helpers hand out: packages per chip, default motor
 * parameters, gear and curve targets per speed mode, pin tables per package, and application
 * presets. Each test asks MF324BldcHelper for defaults through GetMotorArgs and compares them with
 * what the other helpers return. The preset test compares two copies by reflection, so it needs
 * each GetMotorArgs call to return its own object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BLDC_CTRL1.Common;
using BLDC_CTRL1.Models;
using Xunit;

namespace BLDC_CTRL1.Tests
{
    public class DataTests
    {
        /// <summary>
        /// xUnit creates a new DataTests for each test, so this helper is not shared between tests.
        /// </summary>
        private readonly MF324BldcHelper bldc = new MF324BldcHelper();

        [Fact]
        public void Mf324OffersSop16ThenQfn16AndAnUnknownChipNone()
        {
            Assert.Equal(new[] { "SOP16", "QFN16" }, bldc.GetPackages("MF324"));
            // An unknown chip gives an empty list, not null or an exception.
            Assert.Empty(bldc.GetPackages("MF999"));
        }

        [Fact]
        public void Sop16DefaultsHoldTogether()
        {
            MotorParas m = bldc.GetMotorArgs("MF324", "SOP16");

            // The gear count must equal the number of gear rows. The curve count, held as a
            // string, must not exceed the curve points on hand.
            Assert.Equal(m.GearNum, m.GearSpeed.Count);
            Assert.Contains(m.GearNum, m.GearNumList);
            Assert.Equal(Enumerable.Range(1, 11).Select(i => i.ToString()), m.CurveNumList);
            Assert.Contains(m.CurveNum, m.CurveNumList);
            Assert.True(m.SpdCurvesList.Count >= int.Parse(m.CurveNum));

            // Each pair is a default value and the option list it must come from. DefTable entries
            // are checked against the matching IO lists.
            var choices = new (string value, List<string> options)[]
            {
                (m.SysFreq, m.SysFreqList), (m.MosCtrl, m.MosCtrlList), (m.PwmHighSideOutput, m.PwmHighSideOutputList),
                (m.PwmLowSideOutput, m.PwmLowSideOutputList), (m.BemfDetcMode, m.BemfDetcModeList),
                (m.BemfDetcGlitch, m.BemfDetcGlitchList), (m.DelayComAngle, m.DelayComAngleList),
                (m.DemagnetizationTime, m.DemagnetizationTimeList), (m.Direction, m.DirectionList),
                (m.SpdCtrlMode, m.SpdCtrlModeList), (m.LcDeGlitch, m.LcDeGlitchList), (m.UserCtrlMode, m.UserCtrlModeList),
                (m.KeyIO, m.KeyIOList), (m.Resolution, m.ResolutionList), (m.CurveIO, m.CurveIOList),
                (m.CurveIOType, m.IoTypeList), (m.DefTable["Key"], m.KeyIOList), (m.DefTable["Curve"], m.CurveIOList),
                (m.DefTable["VSense"], m.VSenseIOList), (m.DefTable["ISense"], m.ISenseIOList),
                (m.DefTable["FG"], m.FgOutIOList), (m.DefTable["Direction"], m.DirectionIOList),
            };
            foreach (var (value, options) in choices)
            {
                Assert.Contains(value, options);
            }
            Assert.Equal(new[] { "Key", "PWM" }, m.UserCtrlModeList);
            // Index 2 of the direction list is fixed, so reordering that list breaks this test.
            Assert.Equal("BIDIRECT", m.DirectionList[2]);
        }

        [Fact]
        public void GearAndCurveTargetsFollowTheSpeedMode()
        {
            MotorParas m = bldc.GetMotorArgs("MF324", "SOP16");
            Assert.Equal("CLOSELOOP", m.SpdCtrlMode);

            var rpmGears = bldc.GetKeySpdCtrlArgs("MF324", "SOP16", "CLOSELOOP");
            var dutyGears = bldc.GetKeySpdCtrlArgs("MF324", "SOP16", "OPENLOOP");
            // CLOSELOOP, the default mode, gives the default gear targets. OPENLOOP keeps the same
            // gear numbers but swaps in different targets, each within 0..100.
            Assert.Equal(m.GearSpeed.Select(g => g.Speed), rpmGears.Select(g => g.Speed));
            Assert.Equal(m.GearSpeed.Select(g => g.Gear), dutyGears.Select(g => g.Gear));
            Assert.NotEqual(rpmGears.Select(g => g.Speed), dutyGears.Select(g => g.Speed));
            Assert.All(dutyGears, g => Assert.InRange(int.Parse(g.Speed), 0, 100));

            var rpmCurve = bldc.GetCurveSpdCtrlArgs("MF324", "SOP16", "CLOSELOOP");
            var dutyCurve = bldc.GetCurveSpdCtrlArgs("MF324", "SOP16", "OPENLOOP");
            // Curves follow the same pattern: OPENLOOP keeps the input series but replaces the
            // targets with values within 0..1000.
            Assert.Equal(m.SpdCurvesList.Select(c => c.RpmTarget), rpmCurve.Select(c => c.RpmTarget));
            Assert.Equal(rpmCurve.Select(c => c.InSeries), dutyCurve.Select(c => c.InSeries));
            Assert.NotEqual(rpmCurve.Select(c => c.RpmTarget), dutyCurve.Select(c => c.RpmTarget));
            Assert.All(dutyCurve, c => Assert.InRange(int.Parse(c.RpmTarget), 0, 1000));
        }

        [Fact]
        public void PwmModeOffersTheCurvePinsAndAnUnknownModeNone()
        {
            MotorParas m = bldc.GetMotorArgs("MF324", "SOP16");
            // Only the PWM user mode returns curve pins. Key, although it is a valid user mode,
            // yields an empty list.
            Assert.Equal(m.CurveIOList, bldc.GetCurveIOCtrlArgs("MF324", "SOP16", "PWM"));
            Assert.Empty(bldc.GetCurveIOCtrlArgs("MF324", "SOP16", "Key"));
        }

        [Fact]
        public void PinsOfBothPackagesComeInOrderAndAnUnknownPackageHasNone()
        {
            var pinHelper = new MF324PinHelper();
            MotorParas m = bldc.GetMotorArgs("MF324", "SOP16");
            foreach (string pack in new[] { "SOP16", "QFN16" })
            {
                List<PinDto> pins = pinHelper.GetPins("MF324", pack);
                // Each package has 16 distinct pin names. Every key, FG and ISense option must
                // name a real pin in both packages.
                Assert.Equal(16, pins.Count);
                Assert.Equal(16, pins.Select(p => p.PinName).Distinct().Count());
                Assert.All(m.KeyIOList.Concat(m.FgOutIOList).Concat(m.ISenseIOList), io => Assert.Contains(pins, p => p.PinName == io));
            }
            // Order is checked at fixed indexes: SOP16 starts at PA6 and its tenth entry has
            // default CH, while QFN16 starts at PA0.
            Assert.Equal("PA6", pinHelper.GetPins("MF324", "SOP16")[0].PinName);
            Assert.Equal("CH", pinHelper.GetPins("MF324", "SOP16")[9].DefName);
            Assert.Equal("PA0", pinHelper.GetPins("MF324", "QFN16")[0].PinName);
            Assert.Empty(pinHelper.GetPins("MF324", "DIP8"));
        }

        [Fact]
        public void PresetOverwritesExactlyItsEntriesAndUserDefineNothing()
        {
            var app = new MF324AppHelper();
            MotorParas defaults = bldc.GetMotorArgs("MF324", "SOP16");

            MotorParas userDefine = bldc.GetMotorArgs("MF324", "SOP16");
            app.GetAppType("0", userDefine);
            // Preset "0" must leave every scalar property at its default.
            Assert.Empty(Changed(defaults, userDefine));

            MotorParas clipper = bldc.GetMotorArgs("MF324", "SOP16");
            app.GetAppType("2", clipper);
            // Preset "2" must change exactly these 24 scalar properties, listed in ordinal order
            // to match Changed, so "PID_KI" sorts before "Pid_Ctrl_Delay". A field that the preset
            // sets to its default value does not appear here.
            Assert.Equal(new[] { "BemfDetcGlitch", "BemfDetcMode", "DeadTime", "DemagnetizationTime", "FanResetTime", "IsBrake",
                "LcDeGlitch", "LcProtect", "LockTime", "MaxVbemfTime", "MinVbemfTime", "MotorPoles", "Out_Lim_Max_Def",
                "Out_Lim_Min_Def", "PID_KI", "PID_KP", "Pid_Ctrl_Delay", "PwmHighSideOutput", "SoftEndDuty", "SoftStartDelay",
                "SoftStartDuty", "SpdCtrlDelay", "StartAgainstWind", "StartPowerPreventRecoil" }, Changed(defaults, clipper));
            Assert.Equal("600", clipper.PID_KP);
            // The value the preset writes must still be one of the offered options.
            Assert.Contains(clipper.PwmHighSideOutput, clipper.PwmHighSideOutputList);
        }

        /// <summary>
        /// Names the public string, bool and int properties whose values differ, sorted ordinally.
        /// Lists and dictionaries are skipped, so a preset's changes to them are not seen here.
        /// </summary>
        private static IEnumerable<string> Changed(MotorParas before, MotorParas after)
        {
            return typeof(MotorParas).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.PropertyType == typeof(string) || p.PropertyType == typeof(bool) || p.PropertyType == typeof(int))
                .Where(p => !Equals(p.GetValue(before), p.GetValue(after)))
                .Select(p => p.Name).OrderBy(n => n, System.StringComparer.Ordinal);
        }
    }
}
