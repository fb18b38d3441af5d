/*
 * Backs the main window of a tool that turns motor-control settings into a firmware project and,
 * if asked, builds and downloads it. The constructor loads the saved path, the IDE list, the
 * packages and the default MotorParas, then wires one CommandBase per UI action. A generate
 * command runs in a fixed order: choose ProjectFolder, run CheckParameters (which also sets
 * SpeedOverCntBit and MultipleSpeed for the generators), then run CodeGenerator. CodeGenerator
 * patches the input-enable register strings from PinTable, writes every source, header and config
 * file, and then either opens the project in the IDE or builds and flashes it on a background
 * task. PinTable is shared state: the pin-selection commands keep at most one pin per function in
 * it, and SetWorkRegister reads it. setting_parameters saves the settings to an .ini file and
 * getting_parameters reads the same keys back.
 */
using BLDC_CTRL1.Common;
using BLDC_CTRL1.Enums;

using BLDC_CTRL1.Models;
using LiveCharts;
using LiveCharts.Defaults;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using System.Package.Wizard.Global.Message;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace BLDC_CTRL1.ViewModels
{
    /// <summary>
    /// View model bound by the main window; every property setter raises DoNotify so bindings
    /// refresh, and the commands below drive all project generation.
    /// </summary>
    public class MainViewModel : NotifyBase
    {
        /// <summary>
        /// Builds the commands first, then loads state. The order of the later steps matters:
        /// ProjectName is derived from ProjectPath, MotorParas needs a selected package, and
        /// DrawCurveGraph reads MotorParas.
        /// </summary>
        public MainViewModel()
        {
            // Every command's DoCanExecute returns true, so the UI never disables a command; each
            // handler does its own input checks and returns early instead.
            this.NavigationCommand = new CommandBase();
            this.NavigationCommand.DoExecute = new Action<object>(this.NavigationFunction);
            this.NavigationCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectChipCommand = new CommandBase();
            this.SelectChipCommand.DoExecute = new Action<object>(this.SelectChipFunction);
            this.SelectChipCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectPackCommand = new CommandBase();
            this.SelectPackCommand.DoExecute = new Action<object>(this.SelectPackFunction);
            this.SelectPackCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });
            this.SelectAppTypeCommand = new CommandBase();
            this.SelectAppTypeCommand.DoExecute = new Action<object>(this.SelectAppTypeFunction);
            this.SelectAppTypeCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectDirectionCommand = new CommandBase();
            this.SelectDirectionCommand.DoExecute = new Action<object>(this.SelectDirectionFunction);
            this.SelectDirectionCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectPinEnableCommand = new CommandBase();
            this.SelectPinEnableCommand.DoExecute = new Action<object>(this.SelectPinEnableFunction);
            this.SelectPinEnableCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectSpdCtrlCommand = new CommandBase();
            this.SelectSpdCtrlCommand.DoExecute = new Action<object>(this.SelectSpdCtrlFunction);
            this.SelectSpdCtrlCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectFgOutCommand = new CommandBase();
            this.SelectFgOutCommand.DoExecute = new Action<object>(this.SelectFgOutFunction);
            this.SelectFgOutCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectStartAgainstWindCommand = new CommandBase();
            this.SelectStartAgainstWindCommand.DoExecute = new Action<object>(this.SelectStartAgainstWindFunction);
            this.SelectStartAgainstWindCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectVSenseCommand = new CommandBase();
            this.SelectVSenseCommand.DoExecute = new Action<object>(this.SelectVSenseFunction);
            this.SelectVSenseCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectISenseCommand = new CommandBase();
            this.SelectISenseCommand.DoExecute = new Action<object>(this.SelectISenseFunction);
            this.SelectISenseCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectUserCtrlModeCommand = new CommandBase();
            this.SelectUserCtrlModeCommand.DoExecute = new Action<object>(this.SelectUserCtrlModeFunction);
            this.SelectUserCtrlModeCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectKeyGearCommand = new CommandBase();
            this.SelectKeyGearCommand.DoExecute = new Action<object>(this.SelectKeyGearFunction);
            this.SelectKeyGearCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.SelectCurveCommand = new CommandBase();
            this.SelectCurveCommand.DoExecute = new Action<object>(this.SelectCurveFunction);
            this.SelectCurveCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.PdkGeneratorCommand = new CommandBase();
            this.PdkGeneratorCommand.DoExecute = new Action<object>(this.PdkGeneratorFunction);
            this.PdkGeneratorCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.CodeGeneratorCommand = new CommandBase();
            this.CodeGeneratorCommand.DoExecute = new Action<object>(this.CodeGeneratorFunction);
            this.CodeGeneratorCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            this.GetParametersCommand = new CommandBase();
            this.GetParametersCommand.DoExecute = new Action<object>(this.GetParametersFunction);
            this.GetParametersCommand.DoCanExecute = new Func<object, bool>((object o) => { return true; });

            // Must run before ProjectName is set, because GetProjectName below takes ProjectPath,
            // which GetUserConfigs fills from the saved setting or the desktop folder.
            GetUserConfigs();
            this.VersionNum = App.SetVersion;
            this.ProjectName = commonProxy.GetProjectName(this.ProjectPath);
            // Lists the IDE installs found on this machine; each entry is a folder name that
            // CodeGenerator later joins under the fixed tool root to find the IDE and writer
            // executables.
            this.IdeList = commonProxy.GetLocalIDE();
            // With no IDE found, SelectIde stays null, and both generate commands stop with a
            // warning before any file is written.
            if (this.IdeList.Count > 0)
            {
                this.SelectIde = IdeList[0];
            }
            
            // The package list is queried per chip; the first entry becomes the default, and
            // create_pre_file later uses "is this the first package" to pick between its two
            // on-board writer lines.
            this.PackList = mf324BldcHelper.GetPackages(this.SelectChip);
            if(this.PackList.Count > 0)
            {
                this.SelectPack = this.PackList[0];
                // MotorParas is only loaded when a package exists, because GetMotorArgs needs both
                // the chip and the package to find the defaults.
                this.MotorParas = mf324BldcHelper.GetMotorArgs(this.SelectChip, this.SelectPack);
            }

            // SeriesValues must exist before DrawCurveGraph, which clears it and refills it from
            // MotorParas.SpdCurvesList.
            this.SeriesValues = new ChartValues<ObservablePoint>();
            this.DrawCurveGraph();

            // The list order is significant: index 0 selects the user-defined Funcdef.c templates,
            // index 1 and 2 select the two example sets, and SelectAppTypeFunction passes this
            // same index to the helper.
            this.ApplicationTypeList = new List<string>();
            this.ApplicationTypeList.Add("UserDefine");
            this.ApplicationTypeList.Add("3.7V P+N Clipper");
            this.ApplicationTypeList.Add("7.4V P+N Clipper");
            this.ApplicationType = this.ApplicationTypeList[0];
        }

        #region GenerateCode
        // program output place
        string extern_h_file;
        /// <summary>
        /// Full paths of the generated files; CodeGenerator sets each one just before writing it,
        /// and prj_file is read again afterwards to check that the project exists before launching
        /// the IDE.
        /// </summary>
        string io_h_file;
        string pre_file;
        string prj_file;
        string profile_h_file;
        string funcdef_h_file;
        string funcdef_c_file;
        string constdef_h_file;
        string fppa1_h_file;
        string fppa1_c_file;
        string fppa3_h_file;
        string fppa3_c_file;
        string project_c_file;
        string project_ini_file;
        string type_h_file;
        string sensorlessmacro_srt_file;
        string pid_h_file;
        string pid_srt_file;

        /// <summary>
        /// Both are computed by CheckParameters and read by create_profile_h_file and
        /// create_project_c_file. When any target speed is 32767 or more, MultipleSpeed becomes
        /// value/32767+1. For example, 70000 gives 70000/32767 = 2, plus 1 = 3, so MOTOR_POLES is
        /// written as "poles * 3" and the speed is written as 70000/3 = 23333.
        /// </summary>
        bool SpeedOverCntBit = false;
        int MultipleSpeed = 1;

        /// <summary>
        /// Set by the command that starts generation: the Temps folder under the application base
        /// directory for a PDK build, or ProjectPath\ProjectName for a plain code project.
        /// </summary>
        string ProjectFolder;
        /// <summary>
        /// CodeGeneratorFunction sets x0001 just before deleting an existing project folder, so its
        /// catch block can show the overwrite message; both command handlers reset it to x0000 in
        /// finally.
        /// </summary>
        ErrorCode ErrorCode = ErrorCode.x0000;

        /// <summary>
        /// Register values as binary-literal text of the form "0b" + 4 bits + "_" + 4 bits.
        /// Character 2 is bit 7 and character 10 is bit 0, and character 6 is the underscore, which
        /// is skipped. SetWorkRegister patches single characters, and Reg_PADIER is then written
        /// into Profile.h as WorkReg.
        /// </summary>
        string Reg_PADIER = "0b1111_1000";
        string Reg_PBDIER = "0b1111_1111";

        // generate pdk and download file
        private void CodeGenerator()
        {
            // CreateDirectory also creates missing parent folders and does nothing if the folder
            // already exists; the Lib subfolder is created empty.
            Directory.CreateDirectory(this.ProjectFolder);
            Directory.CreateDirectory(this.ProjectFolder + @"\Lib");

            // Must run before create_profile_h_file, because that method writes the patched
            // Reg_PADIER value into the WorkReg define.
            this.SetWorkRegister();

            // Each create_* call opens its target with FileMode.Create or File.WriteAllText, so an
            // existing file of the same name is overwritten, not appended to.
            this.extern_h_file = this.ProjectFolder + @"\extern.h"; this.create_extern_h_file(extern_h_file);
            this.io_h_file = this.ProjectFolder + @"\IO.h"; this.create_io_h_file(io_h_file);
            // The .PRE, .PRJ, .C and .ini files take the project name; the names written here must
            // match the [LINKS], [HEAD], [DEPEND] and [PRE] entries that create_prj_file lists.
            this.pre_file = this.ProjectFolder + @"\" + this.ProjectName + ".PRE"; this.create_pre_file(pre_file);
            this.prj_file = this.ProjectFolder + @"\" + this.ProjectName + ".PRJ"; this.create_prj_file(prj_file);
            this.profile_h_file = this.ProjectFolder + @"\Profile.h"; this.create_profile_h_file(profile_h_file);
            this.funcdef_h_file = this.ProjectFolder + @"\FuncDef.h"; this.create_funcdef_h_file(funcdef_h_file);
            this.funcdef_c_file = this.ProjectFolder + @"\FuncDef.c"; this.create_funcdef_c_file(funcdef_c_file);
            this.constdef_h_file = this.ProjectFolder + @"\constdef.h"; this.create_constdef_h_file(constdef_h_file);
            this.fppa1_h_file = this.ProjectFolder + @"\FPPA1.h"; this.create_fppa1_h_file(fppa1_h_file);
            this.fppa1_c_file = this.ProjectFolder + @"\FPPA1.c"; this.create_fppa1_c_file(fppa1_c_file);
            this.fppa3_h_file = this.ProjectFolder + @"\FPPA3.h"; this.create_fppa3_h_file(fppa3_h_file);
            this.fppa3_c_file = this.ProjectFolder + @"\FPPA3.c"; this.create_fppa3_c_file(fppa3_c_file);
            this.project_c_file = this.ProjectFolder + @"\" + this.ProjectName + ".C"; this.create_project_c_file(project_c_file);
            this.sensorlessmacro_srt_file = this.ProjectFolder + @"\SensorlessMarco.srt"; this.create_sensorlessmacro_srt_file(sensorlessmacro_srt_file);
            this.type_h_file = this.ProjectFolder + @"\type.h"; this.create_type_h_file(type_h_file);
            this.pid_h_file = this.ProjectFolder + @"\pid.h"; this.create_pid_h_file(pid_h_file);
            this.pid_srt_file = this.ProjectFolder + @"\pid.srt"; this.create_pid_srt_file(pid_srt_file);
            // The settings .ini is written last, after all sources. In PDK mode it lands in Temps,
            // and the build task later copies it next to the timestamped .PDK.
            this.project_ini_file = this.ProjectFolder + @"\" + this.ProjectName + ".ini";this.setting_parameters(project_ini_file);
            
            // Code-project mode only offers to open the result in the IDE; PDK mode builds, copies
            // and optionally flashes on a background task.
            if (IsProjectMode)
            {
                // The prompt asks whether to run the generated program in the IDE; Cancel leaves
                // the files on disk and does nothing more.
                if (MessageBox.Show("程序已生成，是否使用IDE运行？", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                {
                    // The IDE executable path is the fixed tool root on drive C, plus the chosen
                    // IDE folder name, plus the executable name; SelectIde must be one of the
                    // folder names found at startup.
                    string outputFile = @"C:\PADAUK_Tool" + @"\" + this.SelectIde + "\\FPPA IDE.exe";
                    if (!File.Exists(outputFile))
                    {
                        MessageBox.Show("未能发现相应版本IDE，请先安装IDE！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if (!File.Exists(this.prj_file))
                    {
                        MessageBox.Show("程序文件出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // The IDE is started through cmd.exe with no window. The command line ends in
                    // "&exit", so cmd closes once the IDE command returns, and WaitForExit can
                    // then finish.
                    Process p = new Process();
                    p.StartInfo.FileName = "cmd.exe";
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardInput = true;  //重定向输入
                    p.StartInfo.RedirectStandardOutput = true; //重定向输出
                    p.StartInfo.RedirectStandardError = true;  //重定向错误输出
                    p.StartInfo.CreateNoWindow = true;         //设置不显示命令行窗口
                    p.Start();
                    // Both paths are wrapped in quotes so that folders containing spaces reach the
                    // IDE as single arguments; "-c" is the switch passed with the project file in
                    // this mode.
                    p.StandardInput.WriteLine("\"" + outputFile + "\" -c \"" + this.prj_file + "\"&exit");
                    p.WaitForExit();
                    p.Close();
                    p.Dispose();
                }
            }
            else
            {
                // The final output folder for the timestamped .PDK and .ini copies; it is created
                // here, on the calling thread, before the task starts.
                string IdeFolder = this.ProjectPath + @"\" + this.ProjectName;
                Directory.CreateDirectory(IdeFolder);

                // The build and flash steps run on a task so the window stays responsive. The task
                // starts without being awaited, so the command handler returns before the build
                // ends, and exceptions inside the task do not reach its catch block: a
                // continuation reports and logs them instead.
                Task t = new Task(() => {
                    // These paths are computed inside the task from the current SelectIde and
                    // ProjectName values, so they reflect the properties at the time the task
                    // runs, not when it was created.
                    string ideFile = @"C:\PADAUK_Tool" + @"\" + this.SelectIde + "\\FPPA IDE.exe";
                    string writerFile = @"C:\PADAUK_Tool" + @"\" + this.SelectIde + "\\Writer.exe";
                    // This is the .PRJ that CodeGenerator just wrote, because ProjectFolder is the
                    // Temps folder in this mode.
                    string tempsPrjFile = AppDomain.CurrentDomain.BaseDirectory + @"Temps\" + this.ProjectName + ".PRJ";


                    // If either the project file or the IDE is missing, nothing is built and only
                    // the configuration warning is shown.
                    if (File.Exists(tempsPrjFile) && File.Exists(ideFile))
                    {
                        Process p = new Process();
                        p.StartInfo.FileName = "cmd.exe";
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardInput = true;  //重定向输入
                        p.StartInfo.RedirectStandardOutput = true; //重定向输出
                        p.StartInfo.RedirectStandardError = true;  //重定向错误输出
                        p.StartInfo.CreateNoWindow = true;         //设置不显示命令行窗口
                        p.Start();
                        // The IDE is run with "-a" on the Temps project, followed by "exit" for
                        // cmd. ReadToEnd waits until cmd closes, which drains the redirected
                        // output before WaitForExit.
                        p.StandardInput.WriteLine("\"" + ideFile + "\" -a \"" + tempsPrjFile + "\"");
                        p.StandardInput.WriteLine("exit");
                        p.StandardInput.AutoFlush = true;
                        string output = p.StandardOutput.ReadToEnd();
                        p.WaitForExit();
                        p.Close();


                        // The build's result is judged only from the last line of the .ERR file in
                        // Temps; "Success.." means the .PDK was produced. An empty .ERR file makes
                        // the index -1 and throws, which faults the task and triggers the
                        // continuation's error message.
                        string[] errorData = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + @"Temps\" + this.ProjectName + ".ERR");
                        int errorLineCount = errorData.GetLength(0);

                        if (errorData[errorLineCount - 1] == "Success..")
                        {
                            string tempsPdkFile = AppDomain.CurrentDomain.BaseDirectory + @"Temps\" + this.ProjectName + ".PDK";
                            string tempsIniFile = AppDomain.CurrentDomain.BaseDirectory + @"Temps\" + this.ProjectName + ".ini";

                            // Output names take the form Name_yyyyMMddHHmmss.PDK and .ini (14
                            // timestamp digits), so each build adds a new pair instead of
                            // replacing the last one.
                            string ideOutputFile;
                            string ideOutputIniFile;
                            // Debug builds get a "_debug" suffix before the extension so they can
                            // be told apart from release images in the same folder.
                            if (this.MotorParas.IsDebug)
                            {
                                ideOutputFile = IdeFolder + @"\" + this.ProjectName + @"_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_debug.PDK";
                                ideOutputIniFile = IdeFolder + @"\" + this.ProjectName + @"_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_debug.ini";
                            }
                            else
                            {
                                ideOutputFile = IdeFolder + @"\" + this.ProjectName + @"_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".PDK";
                                ideOutputIniFile = IdeFolder + @"\" + this.ProjectName + @"_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ini";
                            }
                            // Copy with overwrite set to true, so a second build within the same
                            // second replaces the earlier pair.
                            File.Copy(tempsPdkFile, ideOutputFile, true);
                            File.Copy(tempsIniFile, ideOutputIniFile, true);

                            // Downloading is optional; Cancel ends the task with the .PDK already
                            // copied.
                            if (MessageBox.Show("PDK已生成，是否下载到烧录器中！", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                            {
                                // Process.Start can be called again on the closed object; it
                                // reuses the same StartInfo and launches a fresh cmd.exe for the
                                // download step.
                                p.Start();
                                // The IDE is invoked with WRT "SERIAL", and its outcome is read
                                // afterwards from the programmer log, not from the process output.
                                p.StandardInput.WriteLine("\"" + ideFile + "\" WRT \"SERIAL\"");
                                p.StandardInput.WriteLine("exit");
                                p.StandardInput.AutoFlush = true;
                                output = p.StandardOutput.ReadToEnd();
                                p.WaitForExit();
                                p.Close();

                                // The programmer log lives in the selected IDE folder; only its
                                // last line is inspected.
                                string programmerLogFile = @"C:\PADAUK_Tool" + @"\" + this.SelectIde + "\\Pgm_Cnt.LOG";
                                if (File.Exists(programmerLogFile))
                                {
                                    string[] programmerLogData = File.ReadAllLines(programmerLogFile);
                                    int programmerLogLineCount = programmerLogData.GetLength(0);

                                    if (programmerLogLineCount != 0)
                                    {
                                        // A last line starting with this fixed prefix is treated
                                        // as a failed connection to the programmer, and nothing is
                                        // written to the device.
                                        if (programmerLogData[programmerLogLineCount - 1].StartsWith("0xFFFFFFFF 0x0000 0x100"))
                                        {
                                            MessageBox.Show("连接烧录器失败！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        }
                                        else if(File.Exists(writerFile) && File.Exists(ideOutputFile))
                                        {
                                            // The writer executable is given the copied
                                            // timestamped .PDK, not the Temps copy.
                                            p.Start();
                                            // The .PDK path is quoted in both branches, so a path
                                            // with spaces reaches the writer as one argument.
                                            if (ideOutputFile.Contains(" "))
                                            {
                                                p.StandardInput.WriteLine("\"" + writerFile + "\" \"" + ideOutputFile + "\"");
                                            }
                                            else
                                            {
                                                p.StandardInput.WriteLine("\"" + writerFile + "\" \"" + ideOutputFile + "\"");
                                            }
                                            
                                            p.StandardInput.WriteLine("exit");
                                            p.StandardInput.AutoFlush = true;
                                            output = p.StandardOutput.ReadToEnd();
                                            p.WaitForExit();
                                            p.Close();
                                        }
                                        else
                                        {
                                            MessageBox.Show("下载PDK出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        }
                                    }
                                    else
                                    {
                                        // An existing but empty log is reported with the same
                                        // connection-error text as a missing log.
                                        MessageBox.Show("连接烧录器出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    }

                                }
                                else
                                {
                                    MessageBox.Show("连接烧录器出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                            }
                        }
                        else
                        {
                            // A last .ERR line other than "Success.." means the build failed, so
                            // nothing is copied or downloaded.
                            MessageBox.Show("生成PDK出错，检测程序配置！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }

                        if (p != null)
                        {
                            // Dispose releases the Process object after all of its runs, whichever
                            // branch was taken.
                            p.Dispose();
                        }
                    }
                    else
                    {
                        MessageBox.Show("生成PDK出错，检测程序配置！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                });
                // The continuation runs only if the task throws. faulted.Exception is an
                // AggregateException wrapping the task's exception; it is logged in full after a
                // generic warning.
                t.ContinueWith((Task faulted) => {
                    MessageBox.Show("生成PDK出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Logger.WriteError(faulted.Exception.ToString());
                }, TaskContinuationOptions.OnlyOnFaulted);
                // Start schedules the task on the default scheduler and returns at once, so
                // CodeGenerator ends before the build does.
                t.Start();
            }
        }

        // create extern_h_file
        private void create_extern_h_file(string outputFile)
        {
            // Fixed files are copied byte for byte from resources embedded in the module assembly,
            // addressed by pack URIs; no text substitution happens.
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/extern.h";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create io_h_file
        private void create_io_h_file(string outputFile)
        {
            // Pin defines are built as text, then encoded once as GB2312 and written to the file.
            StringBuilder sb = new StringBuilder();
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                sb.AppendLine("#ifndef _IO_H");
                sb.AppendLine("#define _IO_H");
                sb.AppendLine();
                sb.AppendLine("//PWM Output Pin");
                // The six PWM output pins are fixed and do not depend on any setting.
                sb.AppendLine("#define PWM_AH_PIN\tPB.3 //Output");
                sb.AppendLine("#define PWM_BH_PIN\tPB.4 //Output");
                sb.AppendLine("#define PWM_CH_PIN\tPB.5 //Output");
                sb.AppendLine("#define PWM_AL_PIN\tPB.0 //Output");
                sb.AppendLine("#define PWM_BL_PIN\tPB.1 //Output");
                sb.AppendLine("#define PWM_CL_PIN\tPB.2 //Output");

                if (this.MotorParas.IsFgOut)
                {
                    // IO names are stored without a dot; Insert(2, ".") turns a value such as
                    // "PA5" into the "PA.5" form used in the header.
                    sb.AppendLine("#define FG_OUT_PIN\t" + this.MotorParas.FgOutIO.Insert(2, ".") + " //Output");
                }
                // A direction input pin is declared only for bidirectional fans; CheckParameters
                // makes sure DirectionIO is set in that case.
                if (this.MotorParas.Direction == "BIDIRECT")
                {
                    sb.AppendLine("#define CW_CCW_PIN\t" + this.MotorParas.DirectionIO.Insert(2, "."));
                }

                // Exactly one user-input pin is declared: BUTTON_PIN for Key, PLSC_PIN for PWM.
                // ADC mode adds nothing here; its pin appears as VOLTAGE_IN in Profile.h instead.
                if (this.MotorParas.UserCtrlMode == "Key")
                {
                    sb.AppendLine("#define BUTTON_PIN\t" + this.MotorParas.KeyIO.Insert(2, "."));
                }
                else if (this.MotorParas.UserCtrlMode == "PWM")
                {
                    sb.AppendLine("#define PLSC_PIN\t" + this.MotorParas.CurveIO.Insert(2, "."));
                }
                else if (this.MotorParas.UserCtrlMode == "ADC")
                {
                    
                }

                if(this.MotorParas.IsDebug)
                {
                    // The UART output define is emitted only in debug builds; CheckParameters has
                    // already required DebugIO then.
                    sb.AppendLine("#define UART_Out \t" + this.MotorParas.DebugIO.Insert(2, "."));
                }
                sb.AppendLine("#endif");
                
                // GB2312 is the encoding of every text file built with a StringBuilder here; the
                // template-based files go through File.WriteAllText instead.
                byte[] data = System.Text.Encoding.GetEncoding("GB2312").GetBytes(sb.ToString());
                fs2.Write(data, 0, data.Length);
            }
        }

        // create pre_file
        private void create_pre_file(string outputFile)
        {
            // Writes the chip pre-file: fixed code options, a low-voltage-reset level chosen from
            // the system clock, the fixed jump table, and an optional on-board writer line.
            StringBuilder sb = new StringBuilder();
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                sb.AppendLine();
                sb.AppendLine(".CHIP\tMF324");
                sb.AppendLine("//{{PADAUK_CODE_OPTION");
                sb.AppendLine("\t.Code_Option\tInterrupt_Src\tPA.4");
                sb.AppendLine("\t.Code_Option\tT16_Divider\tT16/1");
                sb.AppendLine("\t.Code_Option\tRegulator\tEnable");
                sb.AppendLine("\t.Code_Option\tLVRH_Sel\tDisable");
                sb.AppendLine("\t.Code_Option\tRatio\t\tR_6");
                sb.AppendLine("\t.Code_Option\tSecurity\tDisable\t\t// Security Disable");

                // An "8MHZ" clock gets the 2.75V reset level; every other SysFreq value gets 2.0V.
                if (this.MotorParas.SysFreq == "8MHZ")
                {
                    sb.AppendLine("\t.Code_Option\tLVR\t\t2.75V");
                }
                else
                {
                    sb.AppendLine("\t.Code_Option\tLVR\t\t2.0V");
                }

                sb.AppendLine("//}}PADAUK_CODE_OPTION");
                sb.AppendLine();
                sb.AppendLine("//\t----------- IMPORTANT -------------");
                sb.AppendLine("//\tPlease don't change the follow code");
                sb.AppendLine("//\tIt only be used for internal Mini-C");
                sb.AppendLine("//\t-----------------------------------");
                sb.AppendLine();
                // This jump-table block is emitted exactly as the generated file's own warning
                // asks, with no settings involved.
                sb.AppendLine("\t.JMP\tFPPA0\t<?>, 0");
                sb.AppendLine("\t.JMP\tFPPA1\t<?>, 1");
                sb.AppendLine("\t.JMP\tFPPA2\t<?>, 2\t// If you don't use the FPPAx,");
                sb.AppendLine("\t.JMP\tFPPA3\t<?>, 3\t// System will automatic optimize it.");
                sb.AppendLine("\t.JMP\tFPPA4\t<?>, 4\t//");
                sb.AppendLine("\t.JMP\tFPPA5\t<?>, 5\t//");
                sb.AppendLine("\t.JMP\tFPPA6\t<?>, 6\t//");
                sb.AppendLine("\t.JMP\tFPPA7\t<?>, 7\t//");
                sb.AppendLine(".ROMADR\t0x10");
                sb.AppendLine("\t.PUT\tInterrupt <reti>, 8");
                sb.AppendLine();

                // The first package in PackList gets the SOP16 writer line and any other package
                // gets the QFN16 line. When IsOnBoard is false, no writer line is written at all.
                if(this.SelectPack == this.PackList[0])
                {
                    if(this.IsOnBoard)
                    {
                        sb.AppendLine("\t.Writer Package 16,12,0,11,0,4,13,0,5,0,0,0x0018,0x0038,0,0x04\t//SOP16 OnBoard");
                    }
                    
                }
                else
                {
                    if (this.IsOnBoard)
                    {
                        sb.AppendLine("\t.Writer Package 16,6,0,5,0,14,7,0,15,0,0,0x0070,0x0006,0,0x04\t//QFN16 OnBoard");
                    }
                }

                byte[] data = System.Text.Encoding.GetEncoding("GB2312").GetBytes(sb.ToString());
                fs2.Write(data, 0, data.Length);
            }
        }

        // create prj_file
        private void create_prj_file(string outputFile)
        {
            // Writes the IDE project file: fixed breakpoint sections, then lists of the sources,
            // headers and dependencies generated by CodeGenerator.
            StringBuilder sb = new StringBuilder();
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                sb.AppendLine("[Ram_Break]");
                sb.AppendLine("Break1=No 0000");
                sb.AppendLine("Break2=No 0000");
                sb.AppendLine("Break3=No 0000");
                sb.AppendLine("Break4=No 0000");
                sb.AppendLine("[Stack_Break]");
                sb.AppendLine("Break1=Au 0000 00FF");
                sb.AppendLine("Break2=Au 0000 00FF");
                sb.AppendLine("Break3=Au 0000 00FF");
                sb.AppendLine("Break4=Au 0000 00FF");
                sb.AppendLine("Break5=Au 0000 00FF");
                sb.AppendLine("Break6=Au 0000 00FF");
                sb.AppendLine("Break7=Au 0000 00FF");
                sb.AppendLine("Break8=Au 0000 00FF");
                sb.AppendLine("[Ctrl_Break]");
                sb.AppendLine("Mark=51 1");
                sb.AppendLine("ICE=0 6 2 1388");
                sb.AppendLine("[INI]");
                sb.AppendLine("PROJECT=PRE_FILE");
                // The file names under [LINKS] and [HEAD] refer to files written by CodeGenerator;
                // some differ only in letter case from those calls (Funcdef.c and FuncDef.c),
                // which is harmless on Windows' case-insensitive file system.
                sb.AppendLine("[LINKS]");
                sb.AppendLine("~" + this.ProjectName + ".C");
                sb.AppendLine("~FPPA3.c");
                sb.AppendLine("~FPPA1.c");
                sb.AppendLine("~Funcdef.c");
                sb.AppendLine("~PID.SRT");
                sb.AppendLine("[HEAD]");
                sb.AppendLine("~Profile.h");
                sb.AppendLine("~Funcdef.h");
                sb.AppendLine("~constdef.h");
                sb.AppendLine("~extern.h");
                sb.AppendLine("~IO.h");
                sb.AppendLine("~type.h");
                sb.AppendLine("~FPPA3.h");
                sb.AppendLine("~PID.h");
                sb.AppendLine("~FPPA1.h");
                sb.AppendLine("[DEPEND]");
                sb.AppendLine("~$:INC_PDK\\MF324.INC");
                sb.AppendLine("~" + this.ProjectName + ".PRE");
                sb.AppendLine("[PRE]");
                sb.AppendLine("~" + this.ProjectName + ".PRJ");
                sb.AppendLine("~" + this.ProjectName + ".PRE");

                byte[] data = System.Text.Encoding.GetEncoding("GB2312").GetBytes(sb.ToString());
                fs2.Write(data, 0, data.Length);
            }
        }

        // create profile_h_file
        private void create_profile_h_file(string outputFile)
        {
            // Writes the main configuration header. Most defines are copied straight from
            // MotorParas strings, some are derived (index lookups, unit scaling), and some blocks
            // appear only when a feature is enabled. Numeric text is assumed to be valid here,
            // because CheckParameters has already run.
            StringBuilder sb = new StringBuilder();
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                sb.AppendLine("#ifndef _PROFILE_H");
                sb.AppendLine("#define _PROFILE_H");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("//连续得到多少次数后，开始进入闭回侦测控制");
                sb.AppendLine("#define GETVBEMFCNT_DEF\t\t\t12");
                sb.AppendLine("//转向 : _CW\t_CCW\t_BIDIRECT");
                // Direction, SysFreq, SpdCtrlMode and the polarity and detect-mode values get an
                // underscore prefix, so a value such as "CW" becomes the symbol _CW that the
                // firmware compares against.
                sb.AppendLine("#define FAN_DIRECTION\t\t\t_" + this.MotorParas.Direction);
                sb.AppendLine("//抓取反电动势时，开回换相最大换相时间(us)");
                sb.AppendLine("#define MAX_VBEMF_CYCLE_US\t\t" + this.MotorParas.MaxVbemfTime);
                sb.AppendLine("//抓取反电动势时，开回换相最小换相时间(us)");
                sb.AppendLine("#define MIN_VBEMF_CYCLE_US\t\t" + this.MotorParas.MinVbemfTime);
                sb.AppendLine("//输出频率: _4MHZ _8MHZ");
                sb.AppendLine("#define SYS_FREQ\t\t\t\t_" + this.MotorParas.SysFreq);
                sb.AppendLine("// PWM输出频率");
                sb.AppendLine("#define PWM_OUT_FREQ\t\t\t" + this.MotorParas.PwmFreq);
                sb.AppendLine("// 互补PWM 输出\t//_ENABLE _DISABLE");
                if (this.MotorParas.CptPwm)
                {
                    sb.AppendLine("#define COMPLEMENTARY_PWM\t\t_ENABLE");
                }
                else
                {
                    sb.AppendLine("#define COMPLEMENTARY_PWM\t\t_DISABLE");
                }
                sb.AppendLine("//速度控制模式  _CLOSELOOP");
                sb.AppendLine("#define SPD_CTRL_MODE\t\t\t_" + this.MotorParas.SpdCtrlMode);
                sb.AppendLine("//转速迟滞");
                sb.AppendLine("#define RPM_PER_DUTY\t\t\t10\t//rpm");
                sb.AppendLine("//响应时间(ms)");
                sb.AppendLine("#define SPD_CTRL_DELAY\t\t\t" + this.MotorParas.SpdCtrlDelay);
                // Curve length and resolution are only defined for PWM and ADC input; both
                // branches write the same three defines, and Key mode writes none of them.
                if (this.MotorParas.UserCtrlMode != "Key")
                {
                    if (this.MotorParas.UserCtrlMode == "PWM")
                    {
                        sb.AppendLine("//插入曲线点");
                        sb.AppendLine("#define CURVELENGTHDEF\t\t\t" + this.MotorParas.CurveNum);
                        sb.AppendLine("//输入曲线解析度");
                        sb.AppendLine("#define RESOLUTION\t\t\t\t" + this.MotorParas.Resolution);
                        sb.AppendLine("//迟滞");
                        sb.AppendLine("#define HYSTERESIS\t\t\t\t10\t//对应解析度");
                    }
                    else if (this.MotorParas.UserCtrlMode == "ADC")
                    {
                        sb.AppendLine("//插入曲线点");
                        sb.AppendLine("#define CURVELENGTHDEF\t\t\t" + this.MotorParas.CurveNum);
                        sb.AppendLine("//输入曲线解析度");
                        sb.AppendLine("#define RESOLUTION\t\t\t\t" + this.MotorParas.Resolution);
                        sb.AppendLine("//迟滞");
                        sb.AppendLine("#define HYSTERESIS\t\t\t\t10\t//对应解析度");
                    }
                }
                sb.AppendLine("//马达极数");
                // With no speed of 32767 or more, poles are written as plain numbers. Otherwise
                // the multiplier is written as a C expression, for example "4 * 3", paired with
                // the speeds that create_project_c_file divides by the same factor.
                if (!this.SpeedOverCntBit)
                {
                    sb.AppendLine("#define MOTOR_POLES\t\t\t\t" + this.MotorParas.MotorPoles);
                    sb.AppendLine("//FG输出极数");
                    sb.AppendLine("#define FG_Polse\t\t\t\t" + this.MotorParas.FgPolse);
                }
                else
                {
                    sb.AppendLine("#define MOTOR_POLES\t\t\t\t" + this.MotorParas.MotorPoles + " * " + MultipleSpeed.ToString());
                    sb.AppendLine("//FG输出极数");
                    sb.AppendLine("#define FG_Polse\t\t\t\t" + this.MotorParas.FgPolse + " * " + MultipleSpeed.ToString());
                }
                sb.AppendLine("//PWM驱动方式  //_HIGH_SIDE_PWM _LOW_SIDE_PWM");
                // The drive side follows the position in MosCtrlList, not the text of the choice:
                // index 0 means high-side PWM and every other index means low-side.
                if (this.MotorParas.MosCtrlList.IndexOf(this.MotorParas.MosCtrl) == 0)
                {
                    sb.AppendLine("#define PWM_DRIVE_SIDE\t\t\t_HIGH_SIDE_PWM");
                }
                else
                {
                    sb.AppendLine("#define PWM_DRIVE_SIDE\t\t\t_LOW_SIDE_PWM");
                }
                
                sb.AppendLine("//PWM上臂极性(PB3/PB4/PB5)\t//_BUFFERED\t_INVERTED");
                sb.AppendLine("#define PWM_HIGH_SIDE_OUTPUT\t_" + this.MotorParas.PwmHighSideOutput);
                sb.AppendLine("//PWM下臂极性(PB0/PB1/PB2)\t//_BUFFERED\t_INVERTED");
                sb.AppendLine("#define PWM_LOW_SIDE_OUTPUT\t\t_" + this.MotorParas.PwmLowSideOutput);
                sb.AppendLine("//反电动势检测方式 _PWM_OFF_DECT _PWM_ON_DECT");
                sb.AppendLine("#define BEMF_DETC_MODE\t\t\t_" + this.MotorParas.BemfDetcMode);
                sb.AppendLine("//反电动势检测去抖动\t\t// \tZCP_Dis, ZCP_1us, ZCP_2us, ZCP_4us, ZCP_8us, ZCP_16us");
                sb.AppendLine("#define BEMF_DE_GLITCH\t\t\t" + this.MotorParas.BemfDetcGlitch);
                sb.AppendLine("//延后换相角度\t\t\t\t//  0：0度，1：4度，2：8度，3：15度，4：30度");
                // Delay angle and demagnetization time are written as their index in the option
                // list, matching the numbered codes in the comment lines written next to each
                // define.
                sb.AppendLine("#define Delay_Commutation_Angle " + this.MotorParas.DelayComAngleList.IndexOf(this.MotorParas.DelayComAngle).ToString());
                sb.AppendLine("//换相消磁角度\t\t\t\t//  0：4度，1：8度，2：15度，3：30度");
                sb.AppendLine("#define Demagnetization_Time\t" + this.MotorParas.DemagnetizationTimeList.IndexOf(this.MotorParas.DemagnetizationTime).ToString());
                sb.AppendLine("//正反转休息时间");
                // Seconds in tenths: decimal.Parse, times 10, rounded. "1.5" gives 15. decimal
                // Math.Round uses banker's rounding, so "0.25" gives 2.5 and then 2.
                sb.AppendLine("#define FAN_CHANGE_RESET_TIME\t" + Math.Round(decimal.Parse(this.MotorParas.DirectionTime) * 10).ToString() + "\t//0.1");
                sb.AppendLine("//死区时间(ns)");
                sb.AppendLine("#define DEAD_TIME_NS\t\t\t" + this.MotorParas.DeadTime + "\t//ns");
                sb.AppendLine("//堵转保护使能\t\t\t\t//_ENABLE _DISABLE");
                if(this.MotorParas.IsVbemfBrake)
                {
                    sb.AppendLine("#define VBEMF_BRAKE_PROTECT\t\t_ENABLE");
                }
                else
                {
                    sb.AppendLine("#define VBEMF_BRAKE_PROTECT\t\t_DISABLE");
                }
                sb.AppendLine("//堵转进保护时间");
                // The locked-rotor time is written as-is in ms, whether or not VBEMF_BRAKE_PROTECT
                // is enabled.
                sb.AppendLine("#define VBEMF_BRAKE_TIME\t\t" + this.MotorParas.VbemfBrakeTime + " //ms");

                sb.AppendLine("//************************PID******************************");
                sb.AppendLine("#define PID_KP_DEF\t\t\t\t" + this.MotorParas.PID_KP);
                sb.AppendLine("#define PID_KI_DEF\t\t\t\t" + this.MotorParas.PID_KI);
                sb.AppendLine("#define\tPID_KD_DEF\t\t\t\t" + this.MotorParas.PID_KD);
                sb.AppendLine("//PID响应速度");
                sb.AppendLine("#define PID_CTRL_DELAY\t\t\t" + this.MotorParas.Pid_Ctrl_Delay);
                sb.AppendLine("//PID输出增幅最大值");
                // Both output limits are percentages, and CheckParameters has kept them at 100 or
                // below; the integral limits that follow are fixed at 20, in tenths of a percent.
                sb.AppendLine("#define OUT_LIM_MAX_DEF\t\t\t" + this.MotorParas.Out_Lim_Max_Def + "\t//%");
                sb.AppendLine("//PID输出幅最大值");
                sb.AppendLine("#define OUT_LIM_MIN_DEF\t\t\t" + this.MotorParas.Out_Lim_Min_Def + "\t//%");
                sb.AppendLine("//积分比例增幅最大值");
                sb.AppendLine("#define INT_LIM_MAX_DEF\t\t\t20\t//0.1%");
                sb.AppendLine("//积分比例减幅最大值");
                sb.AppendLine("#define INT_LIM_MIN_DEF\t\t\t20\t//0.1%");

                sb.AppendLine("//***********************Fan Soft Start Config**********************");
                // Reset time is scaled to tenths with int.Parse, so a decimal entry such as "1.5"
                // throws FormatException here, and the command handler's catch then reports a
                // generation error.
                sb.AppendLine("#define FAN_RESET_TIME\t\t\t" + (int.Parse(this.MotorParas.FanResetTime) * 10).ToString() + "\t//0.1");
                sb.AppendLine("#define FAN_SOFTSTART_DELAY\t\t" + this.MotorParas.SoftStartDelay + "\t//ms");
                // Brake time also uses int.Parse and is written even when IsBrake is off. In that
                // case CheckParameters does not check it for emptiness, so an empty BrakeTime is
                // written as 0.
                sb.AppendLine("#define FAN_BRAKES_TIME\t\t\t" + (string.IsNullOrEmpty(this.MotorParas.BrakeTime) ? 0 : int.Parse(this.MotorParas.BrakeTime) * 10).ToString() + "\t//0.1");
                sb.AppendLine("#define FAN_SOFTSTART_STARTDUTY\t" + this.MotorParas.SoftStartDuty + "\t//%");
                sb.AppendLine("#define FAN_SOFTSTART_ENDDUTY\t" + this.MotorParas.SoftEndDuty + "\t//%");

                sb.AppendLine("//启动时顺逆风检测\t//_ENABLE _DISABLE");
                if(this.MotorParas.StartAgainstWind)
                {
                    sb.AppendLine("#define FAN_START_CHECK_BEMF\t_ENABLE");
                }
                else
                {
                    sb.AppendLine("#define FAN_START_CHECK_BEMF\t_DISABLE");
                }

                sb.AppendLine("//************************Other Config******************************");
                if (this.MotorParas.UserCtrlMode != "Key")
                {
                    if (this.MotorParas.UserCtrlMode == "PWM")
                    {
                        sb.AppendLine("//plus capture input");
                        // The input pin is written without the dot insertion done in IO.h, so the
                        // raw value such as "PA5" appears here.
                        sb.AppendLine("#define PLUSCAPTURE_IN\t\t\t" + this.MotorParas.CurveIO);
                    }
                    else if (this.MotorParas.UserCtrlMode == "ADC")
                    {
                        sb.AppendLine("//Voltage input");
                        sb.AppendLine("#define VOLTAGE_IN\t\t\t\t" + this.MotorParas.CurveIO);
                    }
                }
                sb.AppendLine("#define ADC_PRE_CLK\t\t\t\t/16");
                sb.AppendLine("#define\t_BG\t\t\t\t\t\t1200\t//mV");
                sb.AppendLine("#define\tADC_Vref\t\t\t\t_BG");
                sb.AppendLine();

                // Voltage-protection defines are only written when voltage sensing is on. The
                // firmware turns the mV limits into ADC counts using the band-gap reference of
                // 1200 mV.
                if (this.MotorParas.IsVSense)
                {
                    sb.AppendLine("#define\tVSNESE_IN\t\t\t\t" + this.MotorParas.VSenseIO);
                    if (this.MotorParas.VSenseIO != "VDD/4")
                    {
                        // Limits are given in volts and written in mV: "12.5" becomes 12500. The
                        // firmware then adds 100 mV to the upper trip level and subtracts 500 mV
                        // from the lower one.
                        sb.AppendLine("#define\tOVERVOLTAGE_RS_DEF\t\t" + Math.Round(decimal.Parse(this.MotorParas.WorkVolMax) * 1000).ToString() + "\t//mV");
                        sb.AppendLine("#define\tOVERVOLTAGEDEF\t\t\t(OVERVOLTAGE_RS_DEF+100)\t//mV");
                        sb.AppendLine("#define\tUNDERVOLTAGE_RS_DEF\t\t" + Math.Round(decimal.Parse(this.MotorParas.WorkVolMin) * 1000).ToString() + "\t//mV");
                        sb.AppendLine("#define\tUNDERVOLTAGEDEF\t\t\t(UNDERVOLTAGE_RS_DEF-500)\t//mV");
                        sb.AppendLine("#define\tVSENSE_RES1\t\t\t\t" + this.MotorParas.HighVRes + "\t//KΩ");
                        sb.AppendLine("#define\tVSENSE_RES2\t\t\t\t" + this.MotorParas.LowVRes + "\t//KΩ");
                        // With an external divider, the ADC-count formulas scale by R2/(R1+R2),
                        // using the kΩ values entered for HighVRes and LowVRes.
                        sb.AppendLine("#define\tOVERVOLTAGEADCVAL\t\t( VSENSE_RES2*OVERVOLTAGEDEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                        sb.AppendLine("#define\tOVERVOLTAGE_RS_ADCVAL\t( VSENSE_RES2*OVERVOLTAGE_RS_DEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                        sb.AppendLine("#define\tUNDERVOLTAGEADCVAL\t\t( VSENSE_RES2*UNDERVOLTAGEDEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                        sb.AppendLine("#define\tUNDERVOLTAGE_RS_ADCVAL\t( VSENSE_RES2*UNDERVOLTAGE_RS_DEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                    }
                    else
                    {
                        // With the "VDD/4" source, no resistor defines are written, and the
                        // formulas divide by a fixed 4 instead of the divider ratio.
                        sb.AppendLine("#define\tOVERVOLTAGE_RS_DEF\t\t" + Math.Round(decimal.Parse(this.MotorParas.WorkVolMax) * 1000).ToString() + "\t//mV");
                        sb.AppendLine("#define\tOVERVOLTAGEDEF\t\t\t(OVERVOLTAGE_RS_DEF+100)\t//mV");
                        sb.AppendLine("#define\tUNDERVOLTAGE_RS_DEF\t\t" + Math.Round(decimal.Parse(this.MotorParas.WorkVolMin) * 1000).ToString() + "\t//mV");
                        sb.AppendLine("#define\tUNDERVOLTAGEDEF\t\t\t(UNDERVOLTAGE_RS_DEF-500)\t//mV");
                        sb.AppendLine("#define\tOVERVOLTAGEADCVAL\t\t( OVERVOLTAGEDEF*0xFFF0*1000/ADC_Vref/4/1000 )");
                        sb.AppendLine("#define\tOVERVOLTAGE_RS_ADCVAL\t( OVERVOLTAGE_RS_DEF*0xFFF0*1000/ADC_Vref/4/1000 )");
                        sb.AppendLine("#define\tUNDERVOLTAGEADCVAL\t\t( UNDERVOLTAGEDEF*0xFFF0*1000/ADC_Vref/4/1000 )");
                        sb.AppendLine("#define\tUNDERVOLTAGE_RS_ADCVAL\t( UNDERVOLTAGE_RS_DEF*0xFFF0*1000/ADC_Vref/4/1000 )");
                    }
                    sb.AppendLine();
                }

                if (this.MotorParas.IsISense)
                {
                    sb.AppendLine("#define ISNESE_IN\t\t\t\t" + this.MotorParas.ISenseIO);
                    sb.AppendLine("#define\tISENSE_RES\t\t\t\t" + this.MotorParas.SapIRes + "\t//mΩ");
                    // Overcurrent is entered in A and written in mA: "2.5" becomes 2500. Together
                    // with the shunt in mΩ, the ADC count follows from the formula on the next
                    // line.
                    sb.AppendLine("#define OVERCURRENTDEF\t\t\t" + Math.Round(decimal.Parse(this.MotorParas.OverCurrent) * 1000).ToString() + "//mA");
                    sb.AppendLine("#define\tOVERCURRENTADCVAL\t\t( ISENSE_RES*OVERCURRENTDEF*0xFFF0/ADC_Vref/1000 )");
                    sb.AppendLine();
                }

                sb.AppendLine("//LC保护 \t\t//_ENABLE _DISABLE");
                if(this.MotorParas.LcProtect)
                {
                    sb.AppendLine("#define LC_PROTECT\t\t_ENABLE");
                }
                else
                {
                    sb.AppendLine("#define LC_PROTECT\t\t_DISABLE");
                }
                sb.AppendLine("//LC触发电压值\t//50mV~200mV 10mV一阶");
                // The threshold is written with an "mV" suffix appended directly to the number,
                // for example "120mV"; CheckParameters has kept it within 50 to 200 in steps of 10
                // when LC protection is on.
                sb.AppendLine("#define LC_THRESHOLD\t" + this.MotorParas.LcThreshold + "mV");
                sb.AppendLine("//限流去抖动\t//LC_Dis, LC_1us, LC_2us, LC_4us, LC_8us");
                sb.AppendLine("#define LC_DE_GLITCH\t" + this.MotorParas.LcDeGlitch);
                sb.AppendLine();
                sb.AppendLine();

                if (this.MotorParas.UserCtrlMode == "Key")
                {
                    // The wake register starts from all zeros and sets only the user-input pin's
                    // bit. For example, KeyIO "PA5" sets character 4 and gives "0b0010_0000".
                    // WorkReg is the Reg_PADIER value patched by SetWorkRegister.
                    sb.AppendLine("#define WakeReg \t" + SetWakeRegister("0b0000_0000", this.MotorParas.KeyIO, "1"));
                    sb.AppendLine("#define WorkReg \t" + Reg_PADIER);
                }
                else
                {
                    sb.AppendLine("#define WakeReg \t" + SetWakeRegister("0b0000_0000", this.MotorParas.CurveIO, "1"));
                    sb.AppendLine("#define WorkReg \t" + Reg_PADIER);
                }

                if (this.MotorParas.UserCtrlMode == "PWM")
                {
                    // A "Pull Low" input sleeps when the pin is low, so the condition is inverted;
                    // any other pull type uses the pin level directly.
                    if(this.MotorParas.CurveIOType == "Pull Low")
                    {
                        sb.AppendLine("#define SleepSet    !PLSC_PIN"); 
                    }
                    else
                    {
                        sb.AppendLine("#define SleepSet    PLSC_PIN");
                    }
                }
                sb.AppendLine();
                // These includes come after every define, so the included headers can use the
                // values set above.
                sb.AppendLine("#include \"type.h\"");
                sb.AppendLine("#include \"IO.h\"");
                sb.AppendLine("#include \"extern.h\"");
                sb.AppendLine("#include \"FPPA1.h\"");
                sb.AppendLine("#include \"Funcdef.h\"");
                sb.AppendLine("#include \"constdef.h\"");
                sb.AppendLine("#include \"PID.h\"");
                sb.AppendLine("");
                sb.AppendLine("#endif");

                byte[] data = System.Text.Encoding.GetEncoding("GB2312").GetBytes(sb.ToString());
                fs2.Write(data, 0, data.Length);
            }
        }

        // create funcdef_h_file
        private void create_funcdef_h_file(string outputFile)
        {
            // Only Key and PWM have a Funcdef.h template; the resource is copied unchanged.
            string inputFile = "";
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/KEY/Funcdef.h";
            }
            else if (this.MotorParas.UserCtrlMode == "PWM")
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/PWM/Funcdef.h";
            }

            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create funcdef
        private void create_funcdef_c_file(string outputFile)
        {
            // The template folder comes from the position of ApplicationType in
            // ApplicationTypeList: 0 is the user-defined set, 1 is the first example set, and any
            // other index, including -1 for a name not in the list, is the second example set.
            string inputFile = "";
            if (this.ApplicationTypeList.IndexOf(this.ApplicationType) == 0)
            {
                if (this.MotorParas.UserCtrlMode == "Key")
                {
                    inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/KEY/Funcdef.c";
                }
                else
                {
                    inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/PWM/Funcdef.c";
                }
            }
            else if (this.ApplicationTypeList.IndexOf(this.ApplicationType) == 1)
            {
                if (this.MotorParas.UserCtrlMode == "Key")
                {
                    inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/EXAMPLES/Clippers(3.7)/KEY/Funcdef.c";
                }
                else
                {
                    inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/EXAMPLES/Clippers(3.7)/PWM/Funcdef.c";
                }
            }
            else
            {
                if (this.MotorParas.UserCtrlMode == "Key")
                {
                    inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/EXAMPLES/Clippers(7.4)/KEY/Funcdef.c";
                }
                else
                {
                    inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/EXAMPLES/Clippers(7.4)/PWM/Funcdef.c";
                }
            }
            
            // The template is read fully into memory so that it can be decoded as UTF-8 text and
            // have its placeholder replaced.
            byte[] fileData;
            using (MemoryStream fs2 = new MemoryStream())
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
                fileData = fs2.ToArray();
            }

            StringBuilder sb = new StringBuilder();
            // Fills the {PullConfig} placeholder with the two port pull registers. Key mode clears
            // both; otherwise only one register gets the PLSC_PIN field, low for "Pull Low" and
            // high for any other type.
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                sb.AppendLine("\tpaph = 0;");
                sb.AppendLine("\tpapl = 0;");
            }
            else
            {
                if(this.MotorParas.CurveIOType == "Pull Low")
                {
                    sb.AppendLine("\tpaph = 0;");
                    sb.AppendLine("\tpapl = _FIELD(PLSC_PIN);");
                }
                else
                {
                    sb.AppendLine("\tpaph = _FIELD(PLSC_PIN);");
                    sb.AppendLine("\tpapl = 0;");
                }
            }

            string output = System.Text.Encoding.UTF8.GetString(fileData).Replace("{PullConfig}", sb.ToString());
            // File.WriteAllText with no encoding argument writes UTF-8 without a byte order mark,
            // unlike the GB2312 files built above.
            System.IO.File.WriteAllText(outputFile, output);
        }

        // create constdef_h_file
        private void create_constdef_h_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/constdef.h";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create fppa1_h_file
        private void create_fppa1_h_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/FPPA1.h";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create fppa1_c_file
        private void create_fppa1_c_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/FPPA1.c";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create fppa3_h_file
        private void create_fppa3_h_file(string outputFile)
        {
            string inputFile = "";
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/KEY/FPPA3.h";
            }
            else if (this.MotorParas.UserCtrlMode == "PWM")
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/PWM/FPPA3.h";
            }
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create fppa3_c_file
        private void create_fppa3_c_file(string outputFile)
        {
            string inputFile = "";
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/KEY/FPPA3.c";
            }
            else if (this.MotorParas.UserCtrlMode == "PWM")
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/PWM/FPPA3.c";
            }
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create project_c_file
        private void create_project_c_file(string outputFile)
        {
            // Builds the main C file from a per-mode template, then fills the ADC, FG and voltage
            // placeholders. The same StringBuilder is cleared between placeholders, so each
            // replacement uses only the text built just before it.
            StringBuilder sb = new StringBuilder();

            string output = "";

            string inputFile = "";

            byte[] fileData;


            // Key mode generates the body of a switch on KeyMode with one case per gear. Each
            // press moves to the next gear, and one press past the last gear reaches default,
            // which stops the motor and resets KeyMode to 0. For example, three gears give cases 1
            // to 3.
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                sb.AppendLine();
                sb.AppendLine("\t\t\t\t\tGetKeyBit = 0;");
                sb.AppendLine("\t\t\t\t\tKeyLessBit = 0;");
                sb.AppendLine("\t\t\t\t\tKeyMode++;");
                sb.AppendLine("\t\t\t\t\tswitch(KeyMode)");
                sb.AppendLine("\t\t\t\t\t{");
                for(int i=0; i<MotorParas.GearSpeed.Count; i++)
                {
                    sb.AppendLine(string.Format("\t\t\t\t\tcase {0}:", (i+1).ToString()));
                    // Only the first gear also sets StartBLDCBit; later gears just change the
                    // target while the motor is already running.
                    if(i == 0)
                    {
                        sb.AppendLine("\t\t\t\t\t\tStartBLDCBit = 1;");
                    }
                    if (!this.SpeedOverCntBit)
                    {
                        sb.AppendLine("\t\t\t\t\t\tSB_RPM_Set = " + this.MotorParas.GearSpeed[i].Speed + ";");
                    }
                    else
                    {
                        // When any gear is 32767 or more, every gear is divided by MultipleSpeed.
                        // With MultipleSpeed 3, a gear of 70000 is written as 23333 and one of
                        // 1000 as 333.
                        sb.AppendLine("\t\t\t\t\t\tSB_RPM_Set = " + (System.Convert.ToInt32(this.MotorParas.GearSpeed[i].Speed)/MultipleSpeed).ToString() + ";");
                    }
                    
                    sb.AppendLine("\t\t\t\t\t\tbreak;");
                }
                sb.AppendLine("\t\t\t\t\tdefault:");
                sb.AppendLine("\t\t\t\t\t\tStartBLDCBit = 0;");
                sb.AppendLine("\t\t\t\t\t\tSB_RPM_Set = 0;");
                sb.AppendLine("\t\t\t\t\t\tKeyMode = 0;");
                sb.AppendLine("\t\t\t\t\t\tbreak;");
                sb.AppendLine("\t\t\t\t\t}");

                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/KEY/MF324_Fan.C";
                using (MemoryStream fs2 = new MemoryStream())
                {
                    Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
                    fileData = fs2.ToArray();
                }
                
                output = System.Text.Encoding.UTF8.GetString(fileData).Replace("{KeyConfig}", sb.ToString());
            }
            else if (this.MotorParas.UserCtrlMode == "PWM")
            {
                // The input axis is the X values of the curve points joined by commas: points at X
                // 0, 500 and 1000 give "0,500,1000".
                string PWM_in_curve = "";
                for (int i = 0; i < this.SeriesValues.Count; i++)
                {
                    if (i != this.SeriesValues.Count - 1)
                    {
                        PWM_in_curve += this.SeriesValues[i].X + ",";
                    }
                    else
                    {
                        PWM_in_curve += this.SeriesValues[i].X;
                    }
                }


                sb.AppendLine( "const uint16_t PWM_in_curve[CURVELENGTHDEF]={" + PWM_in_curve + "};");
                // In OPENLOOP mode the outputs are duty values wrapped in PWM_DUTY_0PERCENT(...).
                // Three entries go on each line: a line is flushed when i is a multiple of 3
                // (other than 0), and the last entry is appended without a newline so "};" follows
                // it directly.
                if (this.MotorParas.SpdCtrlMode == "OPENLOOP")
                {
                    sb.AppendLine("const uint16_t PWM_out_curve[CURVELENGTHDEF]={");
                    PWM_in_curve = "";
                    for (int i = 0; i < this.SeriesValues.Count; i++)
                    {
                        if ((i % 3) == 0)
                        {
                            if (i != 0)
                            {
                                sb.AppendLine(PWM_in_curve);
                            }

                            PWM_in_curve = "";
                        }
                        // Both resolution branches build the same text, so the resolution setting
                        // does not change this table.
                        if (this.MotorParas.ResolutionList.IndexOf(this.MotorParas.Resolution) == 0)
                        {
                            if (i != this.SeriesValues.Count - 1)
                            {
                                PWM_in_curve += "\tPWM_DUTY_0PERCENT(" + this.SeriesValues[i].Y + "),";
                            }
                            else
                            {
                                PWM_in_curve += "\tPWM_DUTY_0PERCENT(" + this.SeriesValues[i].Y + ")";
                                sb.Append(PWM_in_curve);
                            }
                        }
                        else
                        {
                            if (i != this.SeriesValues.Count - 1)
                            {
                                PWM_in_curve += "\tPWM_DUTY_0PERCENT(" + this.SeriesValues[i].Y + "),";
                            }
                            else
                            {
                                PWM_in_curve += "\tPWM_DUTY_0PERCENT(" + this.SeriesValues[i].Y + ")";
                                sb.Append(PWM_in_curve);
                            }
                        }
                    }
                    sb.Append("};");
                }
                else
                {
                    // In closed-loop mode the outputs are plain target values joined by commas.
                    // Each is divided by MultipleSpeed when SpeedOverCntBit is set: a Y of 40000
                    // with MultipleSpeed 2 is written as 20000.
                    PWM_in_curve = "";
                    for (int i = 0; i < this.SeriesValues.Count; i++)
                    {
                        if (i != this.SeriesValues.Count - 1)
                        {
                            if (!this.SpeedOverCntBit)
                            {
                                PWM_in_curve += this.SeriesValues[i].Y + ",";
                            }
                            else
                            {
                                PWM_in_curve += ((int)this.SeriesValues[i].Y / MultipleSpeed).ToString() + ",";
                            }
                        }
                        else
                        {
                            if (!this.SpeedOverCntBit)
                            {
                                PWM_in_curve += this.SeriesValues[i].Y;
                            }
                            else
                            {
                                PWM_in_curve += ((int)this.SeriesValues[i].Y / MultipleSpeed).ToString();
                            }
                        }
                    }
                    sb.AppendLine("//输入曲线\t最大32767");
                    sb.AppendLine("const uint16_t PWM_out_curve[CURVELENGTHDEF]={" + PWM_in_curve + "};");
                }

                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/USERDEFINE/PWM/MF324_Fan.C";
                using (MemoryStream fs2 = new MemoryStream())
                {
                    Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
                    fileData = fs2.ToArray();
                }

                // Only the {CurveConfig} placeholder is filled at this point; the ADC, FG and
                // voltage placeholders are replaced further down, on the same output string.
                output = System.Text.Encoding.UTF8.GetString(fileData).Replace("{CurveConfig}", sb.ToString());
            }

            sb.Clear();
            sb.AppendLine();
            if (this.MotorParas.IsVSense && !this.MotorParas.IsISense && !this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/1.c";
            }
            else if (!this.MotorParas.IsVSense && this.MotorParas.IsISense && !this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/2.c";
            }
            else if (!this.MotorParas.IsVSense && !this.MotorParas.IsISense && this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/3.c";
            }
            else if (this.MotorParas.IsVSense && this.MotorParas.IsISense && !this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/4.c";
            }
            else if (this.MotorParas.IsVSense && !this.MotorParas.IsISense && this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/5.c";
            }
            else if (!this.MotorParas.IsVSense && this.MotorParas.IsISense && this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/6.c";
            }
            else if (this.MotorParas.IsVSense && this.MotorParas.IsISense && this.MotorParas.IsTSense)
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/7.c";
            }
            else
            {
                inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/ADC/0.c";
            }

            using (MemoryStream fs2 = new MemoryStream())
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
                fileData = fs2.ToArray();
            }
                
            string adcConfig = System.Text.Encoding.UTF8.GetString(fileData);
            // The ADC template text goes in unchanged; the blank line appended to sb just before
            // is discarded by the Clear below.
            output = output.Replace("{AdcConfig}", adcConfig);

            sb.Clear();

            // With FG output on, the snippet waits for GetSWFGCycleBit, copies FG_CN_SPD, then
            // counts it down and toggles FG_OUT_PIN, leaving the loop when the pin goes low.
            // Without FG, the placeholder becomes a jump-to-self.
            if(this.MotorParas.IsFgOut)
            {
                sb.AppendLine("uint16_t\t\tFG_CN_SPD_temp1,FG_CN_SPD_temp2;");
                sb.AppendLine("\textern uint16_t FG_CN_SPD;");
                sb.AppendLine("\textern bit \t\tGetSWFGCycleBit;");
                sb.AppendLine("\t$ FG_OUT_PIN out,low;");
                sb.AppendLine("\twhile(1){");
                sb.AppendLine("\t\tif(!GetSWFGCycleBit){");
                sb.AppendLine("\t\t\tcontinue;");
                sb.AppendLine("\t\t}");
                sb.AppendLine("\t\tpushw\tFG_CN_SPD;");
                sb.AppendLine("\t\tpopw\tFG_CN_SPD_temp2;");
                sb.AppendLine("\t\tFG_CN_SPD_temp2-=5;");
                sb.AppendLine("\t\twhile(1){");
                sb.AppendLine("\t\t\tpushw\tFG_CN_SPD_temp2;");
                sb.AppendLine("\t\t\tpopw\tFG_CN_SPD_temp1;");
                sb.AppendLine("\t\t\tdo{");
                sb.AppendLine("\t\t\t\tFG_CN_SPD_temp1--;");
                sb.AppendLine("\t\t\t}while(!C);");
                sb.AppendLine("\t\t\t.delay\t1;");
                sb.AppendLine("\t\t\t.tog\t\tFG_OUT_PIN;");
                sb.AppendLine("\t\t\tif(!FG_OUT_PIN){");
                sb.AppendLine("\t\t\t\tbreak;");
                sb.AppendLine("\t\t\t}");
                sb.AppendLine("\t\t\t//針對前面的運算做延遲處理");
                sb.AppendLine("\t\t\t.delay\t8;");
                sb.AppendLine("\t\t}");
                sb.AppendLine("\t}");
            }
            else
            {
                sb.Append("\tgoto\t$;");
            }
            
            output = output.Replace("{FgConfig}", sb.ToString());

            sb.Clear();
            // Both voltage placeholders become empty strings when voltage sensing is off, so they
            // disappear from the C file instead of leaving flag names that would not exist.
            if (this.MotorParas.IsVSense)
            {
                sb.AppendLine("\tOverVoltBit = 1;");
                sb.AppendLine("\tUnderVoltBit = 1;");
            }
            output = output.Replace("{VolFlagConfig}", sb.ToString());


            sb.Clear();
            if (this.MotorParas.IsVSense)
            {
                // Appended to a condition in the template, so overvoltage and undervoltage join
                // the other stop conditions only when voltage sensing is enabled.
                sb.Append(" || OverVoltBit || UnderVoltBit");
            }
            output = output.Replace("{VolJudgeConfig}", sb.ToString());

            // Written as UTF-8 like the Funcdef.c output, since all of its text comes from
            // templates decoded as UTF-8.
            System.IO.File.WriteAllText(outputFile, output);
        }

        // create sensorlessmacro_srt_file
        private void create_sensorlessmacro_srt_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/SensorlessMarco.srt";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create type_h_file
        private void create_type_h_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/type.h";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create pid_h_file
        private void create_pid_h_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/pid.h";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        // create pid_srt_file
        private void create_pid_srt_file(string outputFile)
        {
            string inputFile = "pack://application:,,,/BLDC_CTRL1.Module;component/PUBLIC/pid.srt";
            using (FileStream fs2 = new FileStream(outputFile, FileMode.Create))
            {
                Application.GetResourceStream(new Uri(inputFile, UriKind.Absolute)).Stream.CopyTo(fs2);
            }
        }

        /// <summary>
        /// Writes value into the character for one pin of a port register string. Pin n maps to
        /// character 10-n for bits 0 to 3 and 9-n for bits 4 to 7, skipping the underscore at 6.
        /// Any pin text not listed, such as "" or "VDD/4", leaves both registers unchanged.
        /// </summary>
        private void PA_PB_DIER_RegSet(string pin, string value)
        {
            switch (pin)
            {
                case "PA0":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(10, 1).Insert(10, value);
                    break;
                case "PA1":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(9, 1).Insert(9, value);
                    break;
                case "PA2":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(8, 1).Insert(8, value);
                    break;
                case "PA3":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(7, 1).Insert(7, value);
                    break;
                case "PA4":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(5, 1).Insert(5, value);
                    break;
                case "PA5":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(4, 1).Insert(4, value);
                    break;
                case "PA6":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(3, 1).Insert(3, value);
                    break;
                case "PA7":
                    this.Reg_PADIER = this.Reg_PADIER.Remove(2, 1).Insert(2, value);
                    break;
                case "PB0":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(10, 1).Insert(10, value);
                    break;
                case "PB1":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(9, 1).Insert(9, value);
                    break;
                case "PB2":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(8, 1).Insert(8, value);
                    break;
                case "PB3":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(7, 1).Insert(7, value);
                    break;
                case "PB4":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(5, 1).Insert(5, value);
                    break;
                case "PB5":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(4, 1).Insert(4, value);
                    break;
                case "PB6":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(3, 1).Insert(3, value);
                    break;
                case "PB7":
                    this.Reg_PBDIER = this.Reg_PBDIER.Remove(2, 1).Insert(2, value);
                    break;
            }
        }

        /// <summary>
        /// Walks PinTable and enables the digital input for the Direction, Key and Curve pins
        /// ("1"), and disables it for the VSense and ISense pins ("0"). Debug and FG entries are
        /// ignored. For example, Key on PA0 and VSense on PA3 turn "0b1111_1000" into
        /// "0b1111_0001".
        /// </summary>
        private void SetWorkRegister()
        {
            foreach (KeyValuePair<string, string> kv in this.PinTable)
            {
                switch (kv.Key)
                {
                    case "Direction":
                        PA_PB_DIER_RegSet(kv.Value, "1");
                        break;
                    case "VSense":
                        PA_PB_DIER_RegSet(kv.Value, "0");
                        break;
                    case "ISense":
                        PA_PB_DIER_RegSet(kv.Value, "0");
                        break;
                    case "Key":
                        PA_PB_DIER_RegSet(kv.Value, "1");
                        break;
                    case "Curve":
                        PA_PB_DIER_RegSet(kv.Value, "1");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same bit mapping as PA_PB_DIER_RegSet, but it works on a copy passed in and returns the
        /// result, so PA and PB pins land on the same positions of that one register string.
        /// </summary>
        private string SetWakeRegister(string register, string pin, string value)
        {
            switch (pin)
            {
                case "PA0":
                    register = register.Remove(10, 1).Insert(10, value);
                    break;
                case "PA1":
                    register = register.Remove(9, 1).Insert(9, value);
                    break;
                case "PA2":
                    register = register.Remove(8, 1).Insert(8, value);
                    break;
                case "PA3":
                    register = register.Remove(7, 1).Insert(7, value);
                    break;
                case "PA4":
                    register = register.Remove(5, 1).Insert(5, value);
                    break;
                case "PA5":
                    register = register.Remove(4, 1).Insert(4, value);
                    break;
                case "PA6":
                    register = register.Remove(3, 1).Insert(3, value);
                    break;
                case "PA7":
                    register = register.Remove(2, 1).Insert(2, value);
                    break;

                case "PB0":
                    register = register.Remove(10, 1).Insert(10, value);
                    break;
                case "PB1":
                    register = register.Remove(9, 1).Insert(9, value);
                    break;
                case "PB2":
                    register = register.Remove(8, 1).Insert(8, value);
                    break;
                case "PB3":
                    register = register.Remove(7, 1).Insert(7, value);
                    break;
                case "PB4":
                    register = register.Remove(5, 1).Insert(5, value);
                    break;
                case "PB5":
                    register = register.Remove(4, 1).Insert(4, value);
                    break;
                case "PB6":
                    register = register.Remove(3, 1).Insert(3, value);
                    break;
                case "PB7":
                    register = register.Remove(2, 1).Insert(2, value);
                    break;
            }

            return register;
        }

        /// <summary>
        /// Checks the settings in a fixed order, shows a warning for the first problem and returns
        /// false, so generation never starts on a known bad field. Its last part also computes
        /// SpeedOverCntBit and MultipleSpeed, which the generators need, so it must run before
        /// CodeGenerator. Non-numeric text reaching Convert.ToInt32 or int.Parse throws, and the
        /// command's catch handles it.
        /// </summary>
        private bool CheckParameters()
        {
            if(this.MotorParas.IsDebug)
            {
                if(string.IsNullOrEmpty(this.MotorParas.DebugIO))
                {
                    MessageBox.Show("请选择Debug通讯IO！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            
            if (string.IsNullOrEmpty(this.MotorParas.PwmFreq))
            {
                MessageBox.Show("PWM驱动频率不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                int t;
                // TryParse screens out non-numeric text before the range check; the bounds 10000
                // and 40000 Hz are both accepted.
                if (!int.TryParse(this.MotorParas.PwmFreq, out t))
                {
                    MessageBox.Show("PWM驱动频率设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                else
                {
                    int pwmCnt = int.Parse(this.MotorParas.PwmFreq);
                    if (pwmCnt < 10000 || pwmCnt > 40000)
                    {
                        MessageBox.Show("PWM驱动频率范围10000Hz ~ 40000Hz！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
            }

            if (string.IsNullOrEmpty(this.MotorParas.MaxVbemfTime))
            {
                MessageBox.Show("最大换相时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.MotorParas.MinVbemfTime))
            {
                MessageBox.Show("最小换相时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Maximum must be strictly greater than minimum, so equal values are rejected as well.
            if (Convert.ToInt32(this.MotorParas.MaxVbemfTime) <= Convert.ToInt32(this.MotorParas.MinVbemfTime))
            {
                MessageBox.Show("最大换相时间与最小换相时间数值不匹配！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.MotorParas.SoftStartDuty))
            {
                MessageBox.Show("软起动初始PWM占空比不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Only values above 100 are rejected here; the same rule is used for the end duty.
            if (Convert.ToInt32(this.MotorParas.SoftStartDuty) > 100)
            {
                MessageBox.Show("软起动初始PWM占空比设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.MotorParas.SoftEndDuty))
            {
                MessageBox.Show("软起动结束PWM占空比不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (Convert.ToInt32(this.MotorParas.SoftEndDuty) > 100)
            {
                MessageBox.Show("软起动结束PWM占空比设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.MotorParas.SoftStartDelay))
            {
                MessageBox.Show("软起动调速响应时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.MotorParas.SpdCtrlDelay))
            {
                MessageBox.Show("正常调速响应时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // LockTime is required here even though Profile.h is built from VbemfBrakeTime, not
            // LockTime.
            if (string.IsNullOrEmpty(this.MotorParas.LockTime))
            {
                MessageBox.Show("堵转判断时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.MotorParas.FanResetTime))
            {
                MessageBox.Show("进保护后休息时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Brake time is only required when braking is enabled.
            if(this.MotorParas.IsBrake)
            {
                if (string.IsNullOrEmpty(this.MotorParas.BrakeTime))
                {
                    MessageBox.Show("刹车时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            
            if(this.MotorParas.Direction == "BIDIRECT")
            {
                if (string.IsNullOrEmpty(this.MotorParas.DirectionIO))
                {
                    MessageBox.Show("请选择转向控制IO！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            if (this.MotorParas.IsFgOut)
            {
                if (string.IsNullOrEmpty(this.MotorParas.FgOutIO))
                {
                    MessageBox.Show("请选择FG输出IO！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                if (string.IsNullOrEmpty(this.MotorParas.FgPolse))
                {
                    MessageBox.Show("请设置FG输出极性！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            
            // Pole count is required in every mode except OPENLOOP.
            if(this.MotorParas.SpdCtrlMode != "OPENLOOP")
            {
                if (string.IsNullOrEmpty(this.MotorParas.MotorPoles))
                {
                    MessageBox.Show("电机磁极数不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            if (this.MotorParas.LcProtect)
            {
                if (string.IsNullOrEmpty(this.MotorParas.LcThreshold))
                {
                    MessageBox.Show("LC触发电压值不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                else
                {
                    int t;
                    if (!int.TryParse(this.MotorParas.LcThreshold, out t))
                    {
                        MessageBox.Show("LC触发电压值设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    else
                    {
                        int lcThreshold = int.Parse(this.MotorParas.LcThreshold);
                        // Accepts 50 to 200 mV in 10 mV steps: 120 passes, while 55 (not a
                        // multiple of 10) and 210 (too high) fail.
                        if (lcThreshold < 50 || lcThreshold > 200 || (lcThreshold%10) != 0)
                        {
                            MessageBox.Show("LC触发电压值范围：50mV~200mV，10mV一阶！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(this.MotorParas.PID_KP))
            {
                MessageBox.Show("比例系数P不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                // Each PID gain passes up to and including 25600.
                if (int.Parse(this.MotorParas.PID_KP) > 25600)
                {
                    MessageBox.Show("比例系数P应小于25600！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(this.MotorParas.PID_KI))
            {
                MessageBox.Show("积分系数I不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                if (int.Parse(this.MotorParas.PID_KI) > 25600)
                {
                    MessageBox.Show("积分系数I应小于25600！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(this.MotorParas.PID_KD))
            {
                MessageBox.Show("微分系数D不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                if (int.Parse(this.MotorParas.PID_KD) > 25600)
                {
                    MessageBox.Show("微分系数D应小于25600！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(this.MotorParas.Pid_Ctrl_Delay))
            {
                MessageBox.Show("PID响应速度不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                // Response speed must be 254 or less.
                if (int.Parse(this.MotorParas.Pid_Ctrl_Delay) >= 255)
                {
                    MessageBox.Show("PID响应速度应小于255！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(this.MotorParas.Out_Lim_Max_Def))
            {
                MessageBox.Show("PID输出增幅最大值不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                // Both PID output limits are percentages and pass up to 100 inclusive.
                if (int.Parse(this.MotorParas.Out_Lim_Max_Def) > 100)
                {
                    MessageBox.Show("PID输出增幅最大值应不大于100！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(this.MotorParas.Out_Lim_Min_Def))
            {
                MessageBox.Show("PID输出减幅最大值不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                if (int.Parse(this.MotorParas.Out_Lim_Min_Def) > 100)
                {
                    MessageBox.Show("PID输出减幅最大值应不大于100！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }


            if (this.MotorParas.IsVSense)
            {
                if (string.IsNullOrEmpty(this.MotorParas.VSenseIO))
                {
                    MessageBox.Show("请选择电压侦测IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                if (string.IsNullOrEmpty(this.MotorParas.WorkVolMax))
                {
                    MessageBox.Show("请设置最大工作电压！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(this.MotorParas.WorkVolMin))
                {
                    MessageBox.Show("请设置最小工作电压！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                else
                {
                    decimal t;
                    if (!decimal.TryParse(this.MotorParas.WorkVolMax, out t))
                    {
                        MessageBox.Show("最大工作电压设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!decimal.TryParse(this.MotorParas.WorkVolMin, out t))
                    {
                        MessageBox.Show("最小工作电压设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // Voltages are compared in mV after scaling by 1000, so "12" and "11.9" become
                    // 12000 and 11900 before the ordering check.
                    decimal workVolMax = decimal.Parse(this.MotorParas.WorkVolMax) * 1000;
                    decimal workVolMin = decimal.Parse(this.MotorParas.WorkVolMin) * 1000;

                    if (workVolMax <= workVolMin)
                    {
                        MessageBox.Show("工作电压区间设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // The VDD/4 source accepts up to 4800 mV for both limits: 4.8 V passes, 5.0 V
                    // (5000) fails.
                    if (this.MotorParas.VSenseIO == "VDD/4")
                    {
                        if (workVolMax > 4800 || workVolMin > 4800)
                        {
                            MessageBox.Show("工作电压区间设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }

                    if (string.IsNullOrEmpty(this.MotorParas.HighVRes))
                    {
                        MessageBox.Show("分压电阻R1不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    if (string.IsNullOrEmpty(this.MotorParas.LowVRes))
                    {
                        MessageBox.Show("分压电阻R2不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
            }
            if (this.MotorParas.IsISense)
            {
                if (string.IsNullOrEmpty(this.MotorParas.ISenseIO))
                {
                    MessageBox.Show("请选择电流侦测IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(this.MotorParas.OverCurrent))
                {
                    MessageBox.Show("保护电流不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if(string.IsNullOrEmpty(this.MotorParas.SapIRes))
                {
                    MessageBox.Show("电流采样电阻阻值不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                else
                {
                    double overCurrent = double.Parse(this.MotorParas.OverCurrent);
                    double sapIRes = double.Parse(this.MotorParas.SapIRes);
                    
                    // OverCurrent is in A and SapIRes in mΩ, so product/1000 is the shunt voltage
                    // in V, which must not exceed 1.2 V. For example, 2 A with 500 mΩ gives 1.0
                    // and passes, while 3 A with 500 mΩ gives 1.5 and fails.
                    if(((overCurrent*sapIRes) / 1000) > 1.2)
                    {
                        MessageBox.Show("电流采样电阻阻值过大！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // With LC protection on, current sensing must also use PA7, the pin LC
                    // protection is bound to.
                    if (this.MotorParas.LcProtect && this.MotorParas.ISenseIO != "PA7")
                    {
                        MessageBox.Show("注意LC保护使用固定脚位PA7，请确保电流侦测脚位与之相同！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
            }

            if (this.MotorParas.UserCtrlMode == "Key")
            {
                if (string.IsNullOrEmpty(this.MotorParas.KeyIO))
                {
                    MessageBox.Show("请选择按键控制IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else if (this.MotorParas.UserCtrlMode == "PWM")
            {
                if (string.IsNullOrEmpty(this.MotorParas.CurveIO))
                {
                    MessageBox.Show("请选择PWM控制IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else if (this.MotorParas.UserCtrlMode == "ADC")
            {
                if (string.IsNullOrEmpty(this.MotorParas.CurveIO))
                {
                    MessageBox.Show("请选择ADC控制IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // Both values are reset on every check, so results from an earlier generation never
            // carry over.
            SpeedOverCntBit = false;
            MultipleSpeed = 1;
            
            int tempMul = 1;
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                // In OPENLOOP mode gear values are duty percentages and must be 100 or less; in
                // other modes they are speeds, and only the multiplier is derived from them.
                if (this.MotorParas.SpdCtrlMode == "OPENLOOP")
                {
                    for (int i = 0; i < this.MotorParas.GearSpeed.Count; i++)
                    {
                        if (Convert.ToInt32(this.MotorParas.GearSpeed[i].Speed) > 100)
                        {
                            MessageBox.Show("按键对应的输出占空比有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < this.MotorParas.GearSpeed.Count; i++)
                    {
                        // The largest multiplier over all gears wins. Speeds 20000 and 70000 give
                        // 1 and 3, so MultipleSpeed ends at 3.
                        tempMul = Convert.ToInt32(this.MotorParas.GearSpeed[i].Speed) / 32767 + 1;

                        if (tempMul > MultipleSpeed)
                        {
                            SpeedOverCntBit = true;
                            MultipleSpeed = tempMul;
                        }

                    }
                }
            }
            else
            {
                // Curve modes need at least two points. Points are read from SeriesValues up to
                // CurveNum, which SelectCurveFunction and DrawCurveGraph keep the same length.
                if (Convert.ToInt32(this.MotorParas.CurveNum) < 2)
                {
                    MessageBox.Show("曲线点阶数应大于等于2！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                int tempCurveNum = Convert.ToInt32(this.MotorParas.CurveNum);
                for (int i = 0; i < tempCurveNum; i++)
                {
                    // Input values above 1000 are rejected, and in OPENLOOP mode the outputs have
                    // the same limit.
                    if (this.SeriesValues[i].X > 1000)
                    {
                        MessageBox.Show("曲线点输入值应小于1000！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    if (this.MotorParas.SpdCtrlMode == "OPENLOOP")
                    {
                        if (this.SeriesValues[i].Y > 1000)
                        {
                            MessageBox.Show("曲线点输出值应小于1000！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }


                    // The multiplier is derived from every curve output; in OPENLOOP mode outputs
                    // are at most 1000, so it stays 1 there.
                    tempMul = Convert.ToInt32(this.SeriesValues[i].Y) / 32767 + 1;

                    if (tempMul > MultipleSpeed)
                    {
                        SpeedOverCntBit = true;
                        MultipleSpeed = tempMul;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the project and settings to an .ini file in three sections. Feature-specific keys
        /// are written only when the feature is on, and getting_parameters reads the same section
        /// and key names back.
        /// </summary>
        private void setting_parameters(string outputFile)
        {
            IniFiles ini = new IniFiles(outputFile);
            ini.IniWriteValue("Summary", "Version", this.VersionNum);
            ini.IniWriteValue("Summary", "Date", DateTime.Now.ToString());
            // The "Examples" marker is the value getting_parameters requires before it imports a
            // file.
            ini.IniWriteValue("Summary", "ProgramType", "Examples");
            ini.IniWriteValue("Project", "Name", this.ProjectName);
            // The path is taken from the projectPath field, which holds the same value as
            // ProjectPath.
            ini.IniWriteValue("Project", "Path", this.projectPath);
            ini.IniWriteValue("Project", "Chip", this.SelectChip);
            ini.IniWriteValue("Project", "Package", this.SelectPack);
            ini.IniWriteValue("Project", "AppType", this.ApplicationType);
            ini.IniWriteValue("Project", "IDE", this.SelectIde);
            if (this.IsOnBoard)
            {
                ini.IniWriteValue("Project", "IsOnBoard", "True");
            }
            else
            {
                ini.IniWriteValue("Project", "IsOnBoard", "False");
            }
            
            ini.IniWriteValue("Config", "SystemFrequency", this.MotorParas.SysFreq);
            ini.IniWriteValue("Config", "PWMFrequency", this.MotorParas.PwmFreq);
            ini.IniWriteValue("Config", "MaxVbemfTime", this.MotorParas.MaxVbemfTime);
            ini.IniWriteValue("Config", "MinVbemfTime", this.MotorParas.MinVbemfTime);
            ini.IniWriteValue("Config", "MosCtrl", this.MotorParas.MosCtrl);
            ini.IniWriteValue("Config", "PwmHighSideOutput", this.MotorParas.PwmHighSideOutput);
            ini.IniWriteValue("Config", "PwmLowSideOutput", this.MotorParas.PwmLowSideOutput);
            ini.IniWriteValue("Config", "BemfDetcMode", this.MotorParas.BemfDetcMode);
            ini.IniWriteValue("Config", "BemfDetcGlitch", this.MotorParas.BemfDetcGlitch);
            ini.IniWriteValue("Config", "DelayComAngle", this.MotorParas.DelayComAngle);
            ini.IniWriteValue("Config", "DemagnetizationTime", this.MotorParas.DemagnetizationTime);
            // DeadTime is saved only with complementary PWM, and getting_parameters reads it back
            // only in that case.
            if(this.MotorParas.CptPwm)
            {
                ini.IniWriteValue("Config", "CptPwm", "True");
                ini.IniWriteValue("Config", "DeadTime", this.MotorParas.DeadTime);
            }
            else
            {
                ini.IniWriteValue("Config", "CptPwm", "False");
            }
            ini.IniWriteValue("Config", "SpdCtrlMode", this.MotorParas.SpdCtrlMode);
            ini.IniWriteValue("Config", "SoftStartDuty", this.MotorParas.SoftStartDuty);
            ini.IniWriteValue("Config", "SoftEndDuty", this.MotorParas.SoftEndDuty);
            ini.IniWriteValue("Config", "SoftStartDelay", this.MotorParas.SoftStartDelay);
            ini.IniWriteValue("Config", "SpdCtrlDelay", this.MotorParas.SpdCtrlDelay);
            ini.IniWriteValue("Config", "FanResetTime", this.MotorParas.FanResetTime);
            ini.IniWriteValue("Config", "Direction", this.MotorParas.Direction);
            // DirectionIO is saved only when Direction is the third entry of DirectionList, the
            // same test used when loading it.
            if (this.MotorParas.DirectionList.IndexOf(this.MotorParas.Direction) == 2)
            {
                ini.IniWriteValue("Config", "DirectionIO", this.MotorParas.DirectionIO);
            }
            ini.IniWriteValue("Config", "DirectionTime", this.MotorParas.DirectionTime);
            ini.IniWriteValue("Config", "MotorPoles", this.MotorParas.MotorPoles);
            if(this.MotorParas.StartAgainstWind)
            {
                ini.IniWriteValue("Config", "StartAgainstWind", "True");
            }
            else
            {
                ini.IniWriteValue("Config", "StartAgainstWind", "False");
            }
            if(this.MotorParas.LcProtect)
            {
                ini.IniWriteValue("Config", "LcProtect", "True");
                ini.IniWriteValue("Config", "LcThreshold", this.MotorParas.LcThreshold);
                ini.IniWriteValue("Config", "LcDeGlitch", this.MotorParas.LcDeGlitch);
            }
            else
            {
                ini.IniWriteValue("Config", "LcProtect", "False");
            }
            if(this.MotorParas.IsVSense)
            {
                ini.IniWriteValue("Config", "IsVSense", "True");
                ini.IniWriteValue("Config", "VSenseIO", this.MotorParas.VSenseIO);
                ini.IniWriteValue("Config", "VolMax", this.MotorParas.WorkVolMax);
                ini.IniWriteValue("Config", "VolMin", this.MotorParas.WorkVolMin);
                ini.IniWriteValue("Config", "HighVRes", this.MotorParas.HighVRes);
                ini.IniWriteValue("Config", "LowVRes", this.MotorParas.LowVRes);
            }
            else
            {
                ini.IniWriteValue("Config", "IsVSense", "False");
            }
            if (this.MotorParas.IsISense)
            {
                ini.IniWriteValue("Config", "IsISense", "True");
                ini.IniWriteValue("Config", "ISenseIO", this.MotorParas.ISenseIO);
                ini.IniWriteValue("Config", "OverCurrent", this.MotorParas.OverCurrent);
                ini.IniWriteValue("Config", "SapIRes", this.MotorParas.SapIRes);
            }
            else
            {
                ini.IniWriteValue("Config", "IsISense", "False");
            }
            ini.IniWriteValue("Config", "UserCtrlMode", this.MotorParas.UserCtrlMode);

            if(this.MotorParas.UserCtrlMode == "Key")
            {
                ini.IniWriteValue("Config", "KeyIO", this.MotorParas.KeyIO);
                if(this.MotorParas.IsLongKey)
                {
                    ini.IniWriteValue("Config", "IsLongkey", "True");
                    ini.IniWriteValue("Config", "LongKeyTime", this.MotorParas.LongKeyTime);
                }
                else
                {
                    ini.IniWriteValue("Config", "IsLongkey", "False");
                }
                // One GearSpeedN key is written per gear, numbered from 1, for the first GearNum
                // entries of GearSpeed.
                ini.IniWriteValue("Config", "GearNum", this.MotorParas.GearNum.ToString());
                for (int i = 0; i < MotorParas.GearNum; i++)
                {
                    ini.IniWriteValue("Config", "GearSpeed" + (i + 1).ToString(), this.MotorParas.GearSpeed[i].Speed);
                }
            }
            else if(this.MotorParas.UserCtrlMode == "PWM")
            {
                ini.IniWriteValue("Config", "PWMIO", this.MotorParas.CurveIO);
                ini.IniWriteValue("Config", "PWMIOType", this.MotorParas.CurveIOType);
                
                // Curve points are saved in pairs, Curve_INn and Curve_Outn, numbered from 1, for
                // CurveNum points taken from SeriesValues.
                ini.IniWriteValue("Config", "CurveNum", this.MotorParas.CurveNum);
                for(int i=0; i<System.Convert.ToInt32(this.MotorParas.CurveNum);i++)
                {
                    ini.IniWriteValue("Config", "Curve_IN" + (i+1).ToString(), this.SeriesValues[i].X.ToString());
                    ini.IniWriteValue("Config", "Curve_Out" + (i+1).ToString(), this.SeriesValues[i].Y.ToString());
                }
            }
        }

        /// <summary>
        /// Loads settings written by setting_parameters and returns false if the file is not marked
        /// "Examples". Empty values leave the current setting unchanged, while a yes/no flag is set
        /// to false unless the file holds exactly "True". Parse errors throw to
        /// GetParametersFunction.
        /// </summary>
        private bool getting_parameters(string inputFile)
        {
            IniFiles ini = new IniFiles(inputFile);
            if (ini.IniReadValue("Summary", "ProgramType") != "Examples")
            {
                return false;
            }

            // Package and application type are taken as stored, even if empty, without checking
            // them against PackList or ApplicationTypeList.
            this.SelectPack = ini.IniReadValue("Project", "Package");
            this.ApplicationType = ini.IniReadValue("Project", "AppType");

            if(ini.IniReadValue("Project", "IsOnBoard") == "True")
            {
                this.IsOnBoard = true;
            }
            else
            {
                this.IsOnBoard = false;
            }
            string tempStr = ini.IniReadValue("Config", "SystemFrequency");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.SysFreq = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "PWMFrequency");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.PwmFreq = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "MaxVbemfTime");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.MaxVbemfTime = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "MinVbemfTime");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.MinVbemfTime = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "MosCtrl");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.MosCtrl = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "PwmHighSideOutput");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.PwmHighSideOutput = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "PwmLowSideOutput");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.PwmLowSideOutput = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "BemfDetcMode");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.BemfDetcMode = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "BemfDetcGlitch");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.BemfDetcGlitch = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "DelayComAngle");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.DelayComAngle = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "DemagnetizationTime");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.DemagnetizationTime = tempStr;
            }
            if (ini.IniReadValue("Config", "CptPwm") == "True")
            {
                this.MotorParas.CptPwm = true;
                tempStr = ini.IniReadValue("Config", "DeadTime");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.DeadTime = tempStr;
                }
            }
            else
            {
                this.MotorParas.CptPwm = false;
            }
            tempStr = ini.IniReadValue("Config", "SpdCtrlMode");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.SpdCtrlMode = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "SoftStartDuty");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.SoftStartDuty = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "SoftEndDuty");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.SoftEndDuty = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "SoftStartDelay");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.SoftStartDelay = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "SpdCtrlDelay");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.SpdCtrlDelay = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "FanResetTime");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.FanResetTime = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "Direction");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.Direction = tempStr;
            }
            // Tested after Direction has been loaded, so DirectionIO is read only when the loaded
            // direction is the third entry of DirectionList.
            if (this.MotorParas.DirectionList.IndexOf(this.MotorParas.Direction) == 2)
            {
                tempStr = ini.IniReadValue("Config", "DirectionIO");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.DirectionIO = tempStr;
                }
            }
            tempStr = ini.IniReadValue("Config", "DirectionTime");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.DirectionTime = tempStr;
            }
            tempStr = ini.IniReadValue("Config", "MotorPoles");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.MotorPoles = tempStr;
            }
            if (ini.IniReadValue("Config", "StartAgainstWind") == "True")
            {
                this.MotorParas.StartAgainstWind = true;
            }
            else
            {
                this.MotorParas.StartAgainstWind = false;
            }
            if (ini.IniReadValue("Config", "LcProtect") == "True")
            {
                this.MotorParas.LcProtect = true;
                tempStr = ini.IniReadValue("Config", "LcThreshold");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.LcThreshold = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "LcDeGlitch");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.LcDeGlitch = tempStr;
                }
            }
            else
            {
                this.MotorParas.LcProtect = false;
            }
            if (ini.IniReadValue("Config", "IsVSense") == "True")
            {
                this.MotorParas.IsVSense = true;
                tempStr = ini.IniReadValue("Config", "VSenseIO");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.VSenseIO = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "VolMax");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.WorkVolMax = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "VolMin");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.WorkVolMin = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "HighVRes");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.HighVRes = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "LowVRes");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.LowVRes = tempStr;
                }
            }
            else
            {
                this.MotorParas.IsVSense = false;
            }
            if (ini.IniReadValue("Config", "IsISense") == "True")
            {
                this.MotorParas.IsISense = true;
                tempStr = ini.IniReadValue("Config", "ISenseIO");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.ISenseIO = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "OverCurrent");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.OverCurrent = tempStr;
                }
                tempStr = ini.IniReadValue("Config", "SapIRes");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.SapIRes = tempStr;
                }
            }
            else
            {
                this.MotorParas.IsISense = false;
            }
            tempStr = ini.IniReadValue("Config", "UserCtrlMode");
            if (!string.IsNullOrEmpty(tempStr))
            {
                this.MotorParas.UserCtrlMode = tempStr;
            }

            // tempStr still holds the raw UserCtrlMode value here, so an empty value skips both
            // the Key and PWM branches.
            if (tempStr == "Key")
            {
                tempStr = ini.IniReadValue("Config", "KeyIO");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.KeyIO = tempStr;
                }
                
                if (ini.IniReadValue("Config", "IsLongkey") == "True")
                {
                    this.MotorParas.IsLongKey = true;
                    tempStr = ini.IniReadValue("Config", "LongKeyTime");
                    if (!string.IsNullOrEmpty(tempStr))
                    {
                        this.MotorParas.LongKeyTime = tempStr;
                    }
                }
                else
                {
                    this.MotorParas.IsLongKey = false;
                }
                // GearNum is set before SelectKeyGearFunction, which pads or trims GearSpeed to
                // that count so the loop can index every gear.
                this.MotorParas.GearNum = Convert.ToInt32(ini.IniReadValue("Config", "GearNum"));
                this.SelectKeyGearFunction(null);
                for (int i = 0; i < this.MotorParas.GearNum; i++)
                {
                    this.MotorParas.GearSpeed[i].Speed = ini.IniReadValue("Config", "GearSpeed" + (i + 1).ToString());
                }
            }
            else if (tempStr == "PWM")
            {
                tempStr = ini.IniReadValue("Config", "PWMIO");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.CurveIO = tempStr;
                }
                
                tempStr = ini.IniReadValue("Config", "PWMIOType");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.CurveIOType = tempStr;
                }

                tempStr = ini.IniReadValue("Config", "CurveNum");
                if (!string.IsNullOrEmpty(tempStr))
                {
                    this.MotorParas.CurveNum = tempStr;
                }

                // SeriesValues is resized to the loaded CurveNum before the loop writes X and Y
                // into each existing point.
                this.SelectCurveFunction(null);
                for (int i = 0; i < Convert.ToInt32(this.MotorParas.CurveNum); i++)
                {
                    this.SeriesValues[i].X = Convert.ToDouble(ini.IniReadValue("Config", "Curve_IN" + (i + 1).ToString()));
                    this.SeriesValues[i].Y = Convert.ToDouble(ini.IniReadValue("Config", "Curve_Out" + (i + 1).ToString()));
                }
            }
            return true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Copied from App.SetVersion in the constructor and saved as Summary/Version in the .ini.
        /// </summary>
        private string versionNum;
        public string VersionNum
        {
            get
            {
                return versionNum;
            }
            set
            {
                versionNum = value;
                this.DoNotify("VersionNum");
            }
        }

        /// <summary>
        /// Set by NavigationCommand; the view uses it to choose which page to show.
        /// </summary>
        private int pageIndex;
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                pageIndex = value;
                this.DoNotify("PageIndex");
            }
        }

        /// <summary>
        /// Settings object that all generators read; the property is only set in the constructor,
        /// and later changes happen on its members.
        /// </summary>
        private MotorParas motorParas;

        public MotorParas MotorParas
        {
            get
            {
                return motorParas;
            }
            set
            {
                motorParas = value;
                this.DoNotify("MotorParas");
            }
        }

        /// <summary>
        /// Set in the constructor from ProjectPath; the generators use it for the .PRE, .PRJ, .C
        /// and .ini names, and the PDK build uses it for the output folder and file names.
        /// </summary>
        private string projectName;
        public string ProjectName
        {
            get 
            { 
                return projectName;
            }
            set 
            { 
                projectName = value;
                this.DoNotify("ProjectName");
                // Each name change also stores the current projectPath field through initConfig,
                // which GetUserConfigs later reads back at startup.
                this.initConfig.SetProjectPath(this.projectPath);
            }
        }

        private string projectPath;
        public string ProjectPath
        {
            get
            {
                return projectPath;
            }
            set
            {
                projectPath = value;
                this.DoNotify("ProjectPath");
            }
        }

        private string selectPack;
        public string SelectPack
        {
            get 
            { 
                return selectPack;
            }
            set
            {
	            selectPack = value;
                this.DoNotify("SelectPack");
            }
        }

        private List<string> packList;
        public List<string> PackList
        {
            get 
            { 
                return packList;
            }
            set 
            { 
                packList = value;
                this.DoNotify("PackList");
            }
        }
        /// <summary>
        /// Default chip name passed to every MF324BldcHelper query.
        /// </summary>
        private string selectChip = "MF324";
        public string SelectChip
        {
            get
            {
                return selectChip;
            }
            set
            {
                selectChip = value;
                this.DoNotify("SelectChip");
            }
        }

        private List<string> applicationTypeList;
        public List<string> ApplicationTypeList
        {
            get 
            { 
                return applicationTypeList; 
            }
            set 
            { 
                applicationTypeList = value;
                this.DoNotify("ApplicationTypeList");
            }
        }

        private string applicationType;
        public string ApplicationType
        {
            get 
            { 
                return applicationType;
            }
            set 
            { 
                applicationType = value;
                this.DoNotify("ApplicationType");
            }
        }

        private string selectIde;
        public string SelectIde
        {
            get
            {
                return selectIde;
            }
            set
            {
                selectIde = value;
                this.DoNotify("SelectIde");
            }
        }
        private List<string> ideList;
        public List<string> IdeList
        {
            get 
            { 
                return ideList;
            }
            set
            {
                ideList = value;
                this.DoNotify("IdeList");
            }
        }
        private bool isOnBoard;
        public bool IsOnBoard
        {
            get
            {
                return isOnBoard;
            }
            set
            {
                isOnBoard = value;
                this.DoNotify("IsOnBoard");
            }
        }

        /// <summary>
        /// Curve points shown by the chart: X is the input value and Y the output target. These
        /// points, not SpdCurvesList, feed the generated tables and the saved .ini.
        /// </summary>
        private ChartValues<ObservablePoint> _seriesValues;
        public ChartValues<ObservablePoint> SeriesValues
        {
            get 
            { 
                return _seriesValues;
            }
            set 
            { 
                _seriesValues = value;
                this.DoNotify("SeriesValues");
            }
        }

        // About class

        private CommonProxy commonProxy = new CommonProxy();
        /// <summary>
        /// Loads and saves the user's project path and the on-board flag across runs.
        /// </summary>
        private InitializeConfig initConfig = new InitializeConfig();

        MF324BldcHelper mf324BldcHelper = new MF324BldcHelper();
        MF324AppHelper mf324AppHelper = new MF324AppHelper();

        /// <summary>
        /// Maps a function name (Direction, VSense, ISense, Key, Curve, Debug, FG) to its chosen
        /// pin. SelectPinEnableFunction uses it to refuse a pin that is already taken, and
        /// SetWorkRegister reads it at generation time.
        /// </summary>
        private Dictionary<string, string> PinTable = new Dictionary<string, string>();

        /// <summary>
        /// Chooses CodeGenerator's final step: true after CodeGeneratorCommand (offer to open the
        /// IDE), false after PdkGeneratorCommand (build and flash).
        /// </summary>
        private bool IsProjectMode = false;
        #endregion

        #region Command


        public CommandBase NavigationCommand { get; set; }
        /// <summary>
        /// The command parameter is a page number, in any form Convert.ToInt32 accepts: a parameter
        /// of "2" sets PageIndex to 2, and null is ignored.
        /// </summary>
        private void NavigationFunction(object obj)
        {
            if (obj == null)
            {
                return;
            }
            this.PageIndex = Convert.ToInt32(obj);
        }

        public CommandBase SelectChipCommand { get; set; }
        private void SelectChipFunction(object obj)
        {
        }



        public CommandBase SelectAppTypeCommand { get; set; }
        /// <summary>
        /// Passes the index of the chosen name in ApplicationTypeList, as text, to the helper,
        /// which applies that type's settings to MotorParas; a name not in the list passes "-1".
        /// </summary>
        private void SelectAppTypeFunction(object obj)
        {
            if (obj == null)
            {
                return;
            }
            int AppTypePos = this.ApplicationTypeList.IndexOf(obj.ToString());
            mf324AppHelper.GetAppType(AppTypePos.ToString(), MotorParas);
        }

        public CommandBase SelectPackCommand { get; set; }
        private void SelectPackFunction(object obj)
        {
        }


        public CommandBase SelectDirectionCommand { get; set; }
        /// <summary>
        /// Any direction other than the third list entry releases the direction pin: DirectionIO is
        /// cleared and its PinTable entry removed. Choosing the third entry assigns the default pin
        /// from DefTable, but only if no function already holds it.
        /// </summary>
        private void SelectDirectionFunction(object obj)
        {
            if (this.MotorParas.DirectionList.IndexOf(this.MotorParas.Direction) != 2)
            {
                this.MotorParas.DirectionIO = "";
                if (this.PinTable.ContainsKey("Direction"))
                {
                    this.PinTable.Remove("Direction");
                }
            }
            else
            {
                if (!this.PinTable.ContainsValue(this.MotorParas.DefTable["Direction"]))
                {
                    this.MotorParas.DirectionIO = this.MotorParas.DefTable["Direction"];
                    this.SelectPinEnableFunction("Direction");
                }
            }
        }

        public CommandBase SelectPinEnableCommand { get; set; }
        /// <summary>
        /// Records the pin for one function, given by name. A pin held by a different function is
        /// refused: a warning is shown, the requested field is cleared and PinTable is left
        /// unchanged. For example, with Key on PA0, choosing PA0 for Curve clears CurveIO.
        /// </summary>
        private void SelectPinEnableFunction(object obj)
        {
            if (obj == null)
            {
                return;
            }

            string pin = "";
            string function = obj.ToString();
            switch (function)
            {
                case "Direction":
                    pin = this.MotorParas.DirectionIO;
                    break;
                case "VSense":
                    pin = this.MotorParas.VSenseIO;
                    break;
                case "ISense":
                    pin = this.MotorParas.ISenseIO;
                    break;
                case "Key":
                    pin = this.MotorParas.KeyIO;
                    break;
                case "Curve":
                    pin = this.MotorParas.CurveIO;
                    break;
                case "Debug":
                    pin = this.MotorParas.DebugIO;
                    break;
                case "FG":
                    pin = this.MotorParas.FgOutIO;
                    break;
                default:
                    break;
            }

            // An empty table cannot conflict, so the first entry is added without any check.
            if (this.PinTable.Count == 0)
            {
                this.PinTable.Add(function, pin);
            }
            else
            {
                bool isExist = false;
                // The loop does not stop at the first match, so a pin shared by several other
                // entries shows the warning once for each of them.
                foreach (KeyValuePair<string, string> kv in this.PinTable)
                {
                    if (kv.Value == pin && kv.Key != function)
                    {
                        isExist = true;
                        MessageBox.Show("该引脚已被使用，请重新选择！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);

                        switch (function)
                        {
                            case "Direction":
                                this.MotorParas.DirectionIO = "";
                                break;
                            case "VSense":
                                this.MotorParas.VSenseIO = "";
                                break;
                            case "ISense":
                                this.MotorParas.ISenseIO = "";
                                break;
                            case "Key":
                                this.MotorParas.KeyIO = "";
                                break;
                            case "Curve":
                                this.MotorParas.CurveIO = "";
                                break;
                            case "Debug":
                                this.MotorParas.DebugIO = "";
                                break;
                            case "FG":
                                this.MotorParas.FgOutIO = "";
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Only without a conflict is the function's entry added or updated, so
                // re-selecting a pin for the same function just replaces its old value.
                if (!isExist)
                {
                    if (this.PinTable.ContainsKey(function))
                    {
                        this.PinTable[function] = pin;
                    }
                    else
                    {
                        this.PinTable.Add(function, pin);
                    }
                }
            }
        }

        public CommandBase SelectSpdCtrlCommand { get; set; }
        /// <summary>
        /// Reloads the gear and curve targets for the new speed mode (duty in OPENLOOP, RPM
        /// otherwise), keeps the chosen gear count and redraws the curve.
        /// </summary>
        private void SelectSpdCtrlFunction(object obj)
        {
            this.MotorParas.GearSpeed = mf324BldcHelper.GetKeySpdCtrlArgs(this.SelectChip, this.SelectPack, this.MotorParas.SpdCtrlMode);
            this.MotorParas.SpdCurvesList = mf324BldcHelper.GetCurveSpdCtrlArgs(this.SelectChip, this.SelectPack, this.MotorParas.SpdCtrlMode);
            // GearSpeed has just been replaced with the helper's list, so it is trimmed or padded
            // back to the current GearNum.
            this.SelectKeyGearFunction(null);
            // The curve is rebuilt from the new SpdCurvesList, which discards any points edited in
            // the chart.
            this.DrawCurveGraph();
        }

        public CommandBase SelectFgOutCommand { get; set; }
        /// <summary>
        /// Turning FG off clears FgOutIO; turning it on assigns the default FG pin from DefTable
        /// only if no function already holds it.
        /// </summary>
        private void SelectFgOutFunction(object obj)
        {
            if (!this.MotorParas.IsFgOut)
            {
                this.MotorParas.FgOutIO = "";
            }
            else
            {
                if (!this.PinTable.ContainsValue(this.MotorParas.DefTable["FG"]))
                {
                    this.MotorParas.FgOutIO = this.MotorParas.DefTable["FG"];
                    this.SelectPinEnableFunction("FG");
                }
            }
        }

        public CommandBase SelectStartAgainstWindCommand { get; set; }
        /// <summary>
        /// Turning off the against-wind start check also turns off StartPowerPreventRecoil, so that
        /// option is never left on by itself.
        /// </summary>
        private void SelectStartAgainstWindFunction(object obj)
        {
            if(!this.MotorParas.StartAgainstWind)
            {
                if(this.MotorParas.StartPowerPreventRecoil)
                {
                    this.MotorParas.StartPowerPreventRecoil = false;
                }
            }
        }

        public CommandBase SelectVSenseCommand { get; set; }
        /// <summary>
        /// Turning VSense off clears its pin and PinTable entry. Turning it on assigns the default
        /// pin only if it is free; otherwise VSenseIO is left as it was for the user to pick.
        /// </summary>
        private void SelectVSenseFunction(object obj)
        {
            if (!this.MotorParas.IsVSense)
            {
                if (this.MotorParas.VSenseIO != "")
                {
                    this.MotorParas.VSenseIO = "";
                    if (this.PinTable.ContainsKey("VSense"))
                    {
                        this.PinTable.Remove("VSense");
                    }
                }
            }
            else
            {
                if (!this.PinTable.ContainsValue(this.MotorParas.DefTable["VSense"]))
                {
                    this.MotorParas.VSenseIO = this.MotorParas.DefTable["VSense"];
                    this.SelectPinEnableFunction("VSense");
                }
            }
        }

        public CommandBase SelectISenseCommand { get; set; }
        /// <summary>
        /// Same pattern as VSense for the current-sense pin. CheckParameters later requires this
        /// pin to be PA7 when LC protection is on.
        /// </summary>
        private void SelectISenseFunction(object obj)
        {
            if (!this.MotorParas.IsISense)
            {
                if (this.MotorParas.ISenseIO != "")
                {
                    this.MotorParas.ISenseIO = "";
                    if (this.PinTable.ContainsKey("ISense"))
                    {
                        this.PinTable.Remove("ISense");
                    }
                }
            }
            else
            {
                if (!this.PinTable.ContainsValue(this.MotorParas.DefTable["ISense"]))
                {
                    this.MotorParas.ISenseIO = this.MotorParas.DefTable["ISense"];
                    this.SelectPinEnableFunction("ISense");
                }
            }
        }

        public CommandBase SelectUserCtrlModeCommand { get; set; }
        private void SelectUserCtrlModeFunction(object obj)
        {
            // Key mode releases the curve pin and claims the default key pin if it is free; the
            // other modes release the key pin and reload the curve pin choices for PWM or ADC
            // before claiming the default curve pin.
            if (this.MotorParas.UserCtrlMode == "Key")
            {
                if (this.MotorParas.CurveIO != "")
                {
                    this.MotorParas.CurveIO = "";
                    if (this.PinTable.ContainsKey("Curve"))
                    {
                        this.PinTable.Remove("Curve");
                    }
                }

                if (!this.PinTable.ContainsValue(this.MotorParas.DefTable["Key"]))
                {
                    this.MotorParas.KeyIO = this.MotorParas.DefTable["Key"];
                    this.SelectPinEnableFunction("Key");
                }

            }
            else
            {
                if (this.MotorParas.KeyIO != "")
                {
                    this.MotorParas.KeyIO = "";

                    if (this.PinTable.ContainsKey("Key"))
                    {
                        this.PinTable.Remove("Key");
                    }
                }
                if (this.MotorParas.UserCtrlMode == "PWM")
                {
                    this.MotorParas.CurveIO = "";
                    // The available curve pins differ between PWM and ADC, so the list is fetched
                    // again from the helper for the new mode after CurveIO is cleared.
                    this.MotorParas.CurveIOList = this.mf324BldcHelper.GetCurveIOCtrlArgs(this.SelectChip, this.SelectPack, "PWM");
                }
                else if (this.MotorParas.UserCtrlMode == "ADC")
                {
                    this.MotorParas.CurveIO = "";
                    this.MotorParas.CurveIOList = this.mf324BldcHelper.GetCurveIOCtrlArgs(this.SelectChip, this.SelectPack, "ADC");
                }
                if (!this.PinTable.ContainsValue(this.MotorParas.DefTable["Curve"]))
                {
                    this.MotorParas.CurveIO = this.MotorParas.DefTable["Curve"];
                    this.SelectPinEnableFunction("Curve");
                }
            }
        }

        public CommandBase SelectKeyGearCommand { get; set; }
        /// <summary>
        /// Resizes GearSpeed to GearNum from the end. With 5 entries and GearNum 3, the last two
        /// are removed; with 2 entries and GearNum 4, gears "3" and "4" are added with speed "0".
        /// </summary>
        private void SelectKeyGearFunction(object obj)
        {
            int tempGearNum = this.MotorParas.GearNum;
            int tempGearCnt = this.MotorParas.GearSpeed.Count;
            if (tempGearNum < tempGearCnt)
            {
                for (int i = 0; i < (tempGearCnt - tempGearNum); i++)
                {
                    this.MotorParas.GearSpeed.RemoveAt(this.MotorParas.GearSpeed.Count - 1);
                }
            }
            else
            {
                for (int i = 0; i < (tempGearNum - tempGearCnt); i++)
                {
                    this.MotorParas.GearSpeed.Add(new KeySpd { Gear = (tempGearCnt + i + 1).ToString(), Speed = "0"});
                }
            }
        }

        public CommandBase SelectCurveCommand { get; set; }
        /// <summary>
        /// Resizes SeriesValues to CurveNum the same way: extra points are removed from the end,
        /// and new points start at (0, 0) for the user to edit.
        /// </summary>
        private void SelectCurveFunction(object obj)
        {
            int tempCurveNum = Convert.ToInt32(this.MotorParas.CurveNum);
            int tempCurveCnt = this.SeriesValues.Count;
            if (tempCurveNum < tempCurveCnt)
            {
                for (int i = 0; i < (tempCurveCnt - tempCurveNum); i++)
                {
                    this.SeriesValues.RemoveAt(this.SeriesValues.Count - 1);
                }
            }
            else
            {
                for (int i = 0; i < (tempCurveNum - tempCurveCnt); i++)
                {
                    this.SeriesValues.Add(new ObservablePoint { X = 0, Y = 0 });
                }
            }
        }

        /// <summary>
        /// Replaces every chart point with the first CurveNum entries of SpdCurvesList, converting
        /// InSeries to X and RpmTarget to Y. The list must hold at least CurveNum entries.
        /// </summary>
        private void DrawCurveGraph()
        {
            this.SeriesValues.Clear();

            int CurveLength = Convert.ToInt32(this.MotorParas.CurveNum);
            for (int i = 0; i < CurveLength; i++)
            {
                this.SeriesValues.Add(new ObservablePoint { X = Convert.ToDouble(this.MotorParas.SpdCurvesList[i].InSeries), Y = Convert.ToDouble(this.MotorParas.SpdCurvesList[i].RpmTarget) });
            }
        }

        public CommandBase PdkGeneratorCommand { get; set; }
        /// <summary>
        /// PDK mode: checks name, path and IDE, empties the Temps folder, then validates and
        /// generates. Exceptions thrown before the build task starts land in the catch; failures
        /// inside the task are reported by its continuation.
        /// </summary>
        private void PdkGeneratorFunction(object obj)
        {
            try
            {
                IsProjectMode = false;
                if (string.IsNullOrEmpty(this.ProjectName))
                {
                    MessageBox.Show("请输入工程名称！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }
                if (string.IsNullOrEmpty(this.ProjectPath))
                {
                    MessageBox.Show("请输入工程路径！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }
                if (string.IsNullOrEmpty(this.SelectIde))
                {
                    MessageBox.Show("未检测到可用的IDE，请至应广官网下载最新版本的IDE！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }
                this.ProjectFolder = AppDomain.CurrentDomain.BaseDirectory + @"Temps";
                // Temps is deleted recursively first, so the .ERR and .PDK that the build task
                // reads back come from this run only.
                if (Directory.Exists(this.ProjectFolder))
                {
                    Directory.Delete(this.ProjectFolder, true);
                }

                if (this.CheckParameters())
                {
                    this.CodeGenerator();
                }
            }
            catch (Exception ex)
            {
                if (ErrorCode == ErrorCode.x0001)
                {
                    MessageBox.Show("同名称工程已打开，覆盖过程中出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    MessageBox.Show("生成PDK出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Logger.WriteError(ex.ToString());
                }
            }
            finally
            {
                ErrorCode = ErrorCode.x0000;
            }
        }

        public CommandBase CodeGeneratorCommand { get; set; }
        /// <summary>
        /// Code-project mode writes into ProjectPath\ProjectName. If that folder exists, the user
        /// must confirm overwriting, and the whole folder is deleted before the new files are
        /// written.
        /// </summary>
        private void CodeGeneratorFunction(object obj)
        {
            try
            {
                IsProjectMode = true;
                if (string.IsNullOrEmpty(this.ProjectName))
                {
                    MessageBox.Show("请输入工程名称！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }
                if (string.IsNullOrEmpty(this.ProjectPath))
                {
                    MessageBox.Show("请输入工程路径！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }

                this.ProjectFolder = this.ProjectPath + @"\" + this.ProjectName;
                if (Directory.Exists(this.ProjectFolder))
                {
                    MessageBoxResult mbr = MessageBox.Show("已存在相同名称工程，确认覆盖吗？", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (mbr == MessageBoxResult.OK)
                    {
                        // Set before the delete and kept until finally. From here on, any
                        // exception, including one from generation, shows the overwrite message
                        // instead of being logged.
                        ErrorCode = ErrorCode.x0001;
                        Directory.Delete(this.ProjectFolder, true);
                    }
                    else
                    {
                        return;
                    }
                }

                if (string.IsNullOrEmpty(this.SelectIde))
                {
                    MessageBox.Show("未检测到可用的IDE，请至应广官网下载最新版本的IDE！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }

                if (this.CheckParameters())
                {
                    this.CodeGenerator();
                }
            }
            catch (Exception ex)
            {
                if (ErrorCode == ErrorCode.x0001)
                {
                    MessageBox.Show("同名称工程已打开，覆盖过程中出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    MessageBox.Show("生成程序出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Logger.WriteError(ex.ToString());
                }
            }
            finally
            {
                ErrorCode = ErrorCode.x0000;
            }
        }

        public CommandBase GetParametersCommand { get; set; }
        /// <summary>
        /// Lets the user pick one .ini file and imports it with getting_parameters. Success, a
        /// mismatched file and an exception each show their own timed message.
        /// </summary>
        private void GetParametersFunction(object obj)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Title = "Please select the folder...";
            dialog.Filter = "stemp file(*.ini)|*.ini";

            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                try
                {
                    // Any exception from reading or converting the file is caught below and
                    // reported as a format error, so a partly applied import can leave some
                    // settings already changed.
                    if (this.getting_parameters(dialog.FileName))
                    {
                        System.Package.Wizard.Global.Message.AyMessage.Success("导入配置成功！", null, 3);
                    }
                    else
                    {
                        System.Package.Wizard.Global.Message.AyMessage.Error("工程不匹配，导入失败！", null, 3);
                    }
                }
                catch (Exception)
                {
                    System.Package.Wizard.Global.Message.AyMessage.Error("配置文件格式错误！", null, 3);
                }
            }
        }
        #endregion

        /// <summary>
        /// Restores the saved project path if that folder still exists, otherwise uses the desktop
        /// folder; the on-board flag is restored from the same stored settings.
        /// </summary>
        private void GetUserConfigs()
        {
            string savedProPath = this.initConfig.GetProjectPath();
            if (Directory.Exists(savedProPath))
            {
                this.ProjectPath = savedProPath;
            }
            else
            {
                this.ProjectPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            this.IsOnBoard = this.initConfig.GetIsOnBoard();
        }
    }
}
