/*
 * Code-behind for the main window. It handles the title-bar buttons and the folder picker, filters
 * typing in numeric text boxes, and passes combo box closures on to commands of the view model set
 * as DataContext. It opens bundled documents found by file-name rules. It also draws a chip pinout
 * on MyCanvas. A pin list from mf324PinHelper is stored in PinList and handed to DrawPackage for
 * two-row packages or to DrawPackageQFN for four-sided ones. Each draw clears the canvas and
 * rebuilds every shape from that list, so the last draw always wins.
 */
using BLDC_CTRL1.Common;
using BLDC_CTRL1.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using WinForms = System.Windows.Forms;
namespace BLDC_CTRL1.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared pin source: the constructor and cb_PackList_DropDownClosed both fetch pin lists
        /// from this one instance.
        /// </summary>
        MF324PinHelper mf324PinHelper = new MF324PinHelper();
        /// <summary>
        /// Holds the list last drawn. It is replaced on every package switch, and the drawing
        /// methods write label separators back into its entries' FucName.
        /// </summary>
        List<PinDto> PinList = new List<PinDto>();

        public MainWindow()
        {
            // Must run first: it creates MyCanvas and the other named controls that the drawing
            // below needs.
            InitializeComponent();
            // The ViewModel property casts this DataContext, so every combo box handler depends on
            // it being a MainViewModel.
            this.DataContext = new ViewModels.MainViewModel();
            //绘制芯片
            PinList = mf324PinHelper.GetPins("MF324", "SOP16");
            // The first drawing always uses the two-row package, whatever the package combo box
            // shows at startup.
            DrawPackage("MF324", "SOP16", PinList);//绘制单片机SOP16引脚
        }

        #region 标题

        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_MiniSize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Closed_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region  工具栏

        /// <summary>
        /// 选择路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SelectPath_Click(object sender, RoutedEventArgs e)
        {
            WinForms.FolderBrowserDialog dialog = new WinForms.FolderBrowserDialog();
            dialog.ShowNewFolderButton = false;
            // The WinForms dialog needs a Win32 owner, so the WPF window's native handle is taken
            // from its HwndSource and wrapped in ForeWindow for ShowDialog.
            IntPtr Hwnd = ((HwndSource)HwndSource.FromVisual(this)).Handle;
            ForeWindow foreWindow = new ForeWindow(Hwnd);
            dialog.Description = "Select Path ...";
            // The path box changes only on OK; a cancelled dialog leaves the current text as it
            // is.
            if (dialog.ShowDialog(foreWindow) == WinForms.DialogResult.OK)
            {
                tb_Path.Text = dialog.SelectedPath;
            }
        }


        #endregion

        #region   实现禁用鼠标滚轮切换选中的项

        /// <summary>
        /// 禁用滚轮改变ComboBox选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AyComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview event handled stops the wheel from reaching the ComboBox, so its
            // selection cannot change by scrolling.
            e.Handled = true;
        }

        #endregion

        #region  绘制芯片
        /// <summary>
        /// 绘制芯片
        /// </summary>
        /// <param name="ChipName">芯片名称</param>
        /// <param name="Package">封装名称</param>
        /// <param name="Pins">引脚集合</param>
        public void DrawPackage(string ChipName, string Package, List<PinDto> Pins)
        {
            // Clearing first lets a package switch replace the old drawing rather than overlay it.
            MyCanvas.Children.Clear();
            // Half the pins go on each side, so 16 pins give 8 per side. Integer division drops an
            // odd last pin, so 17 pins also give 8 and pin 17 is never drawn.
            int pin_count = Pins.Count / 2;//计算单边引脚的个数
            double canvas_width = MyCanvas.Width;//获取画布的宽度
            double canvas_height = MyCanvas.Height;//获取画布的高度    

            //绘制背景
            Rectangle rect = new Rectangle();
            rect.Width = 120;
            rect.Fill = Brushes.LightGray;
            rect.Stroke = Brushes.Gray;
            rect.StrokeThickness = 2;
            MyCanvas.Children.Add(rect);
            // Centres the 120-wide body horizontally. With a canvas 400 wide, the body spans x =
            // 140 to 260.
            rect.SetValue(Canvas.LeftProperty, (canvas_width - 120) / 2);
            rect.SetValue(Canvas.TopProperty, 0d);
            //小圆点
            Ellipse ellipse = new Ellipse();
            ellipse.Width = 15;
            ellipse.Height = 15;
            ellipse.Fill = Brushes.Gray;
            MyCanvas.Children.Add(ellipse);
            // The dot sits 5 pixels inside the body's top-left corner, the same corner as pin 1 on
            // the left side.
            ellipse.SetValue(Canvas.LeftProperty, (canvas_width - 120) / 2 + 5);
            ellipse.SetValue(Canvas.TopProperty, (double)5);

            //根据引脚数量调整边框长度
            rect.Height = 35 * pin_count + 20;
            // The canvas is resized to the body plus 20, so with 8 rows the canvas becomes 320
            // tall.
            MyCanvas.Height = rect.Height + 20;

            #region 绘制左边的引脚
            for (int i = 0; i < pin_count; i++)
            {
                Border border1 = new Border();
                border1.Width = 30;
                border1.Height = 18;
                border1.BorderThickness = new Thickness(2, 2, 0, 2);
                border1.BorderBrush = Brushes.Gray;
                border1.Background = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
                TextBlock textBlock1 = new TextBlock();
                // Left pins are numbered 1 to pin_count from top to bottom.
                textBlock1.Text = (i + 1).ToString();
                textBlock1.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock1.VerticalAlignment = VerticalAlignment.Center;
                border1.Child = textBlock1;
                MyCanvas.Children.Add(border1);
                // The 30-wide pin box ends exactly at the body's left edge. Its right border
                // thickness is 0, so it joins the body without a double line.
                border1.SetValue(Canvas.LeftProperty, (canvas_width - 120) / 2 - 30);
                border1.SetValue(Canvas.TopProperty, (double)20 + 35 * i);
                StackPanel stackPanel1 = new StackPanel();
                stackPanel1.Orientation = Orientation.Horizontal;
                MyCanvas.Children.Add(stackPanel1);
                // Anchored by Canvas.Right, so the labels grow leftward. Its right edge is at
                // (canvas_width − 120) / 2 − 35, which is 5 pixels left of the pin box.
                stackPanel1.SetValue(Canvas.RightProperty, (canvas_width - (canvas_width - 120) / 2) + 35);
                // 2 pixels lower than the box at 20 + 35 × i, to line the 12-point text up with
                // the 18-high box.
                stackPanel1.SetValue(Canvas.TopProperty, (double)22 + 35 * i);
                //标注芯片引脚名称---可有可无
                if (!string.IsNullOrEmpty(Pins[i].DefName))//先读取管脚描述，如果存在则将管脚描述显示在管脚的左侧
                {
                    var desc = new TextBlock();
                    desc.Text = Pins[i].DefName;
                    desc.FontSize = 12;
                    desc.Background = new SolidColorBrush(Color.FromArgb(255, 254, 212, 118));
                    desc.Foreground = new SolidColorBrush(Color.FromArgb(255, 3, 93, 48));
                    desc.Margin = new Thickness(0, 0, 10, 0);
                    desc.Padding = new Thickness(5, 0, 5, 0);
                    desc.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanel1.Children.Add(desc);
                }

                if (!string.IsNullOrEmpty(Pins[i].FucName))
                {
                    // The separator is written into the stored FucName itself, so after drawing
                    // the PinDto holds the "name/" form shown here.
                    Pins[i].FucName += "/";
                    var funname = new TextBlock();
                    funname.Text = Pins[i].FucName;
                    funname.FontSize = 12;
                    funname.Foreground = Brushes.Red;
                    funname.Margin = new Thickness(0, 0, 0, 0);
                    funname.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanel1.Children.Add(funname);
                }
                // The pin name is added last so it ends up nearest the chip body in this
                // right-anchored panel.
                TextBlock pinName = new TextBlock();
                pinName.Text = Pins[i].PinName;
                pinName.FontSize = 12;
                pinName.Foreground = Brushes.Blue;
                pinName.HorizontalAlignment = HorizontalAlignment.Right;
                stackPanel1.Children.Add(pinName);
            }
            #endregion

            #region 绘制右边的引脚
            for (int i = 0; i < pin_count; i++)
            {
                Border border1 = new Border();
                border1.Width = 30;
                border1.Height = 18;
                border1.BorderThickness = new Thickness(0, 2, 2, 2);
                border1.BorderBrush = Brushes.Gray;
                border1.Background = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
                TextBlock textBlock1 = new TextBlock();
                // Right pins count down from the top, so the numbering runs on from the
                // bottom-left. With 8 per side, row 0 shows 16 and row 7 shows 9.
                textBlock1.Text = (pin_count * 2 - i).ToString();
                textBlock1.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock1.VerticalAlignment = VerticalAlignment.Center;
                border1.Child = textBlock1;
                MyCanvas.Children.Add(border1);
                // The box starts at the body's right edge, (canvas_width + 120) / 2. Its left
                // border is 0 so it joins the body.
                border1.SetValue(Canvas.LeftProperty, (canvas_width + 120) / 2);
                border1.SetValue(Canvas.TopProperty, (double)20 + 35 * i);
                StackPanel stackPanel1 = new StackPanel();
                stackPanel1.Orientation = Orientation.Horizontal;
                MyCanvas.Children.Add(stackPanel1);
                // Labels begin 35 pixels right of the body: the 30-pixel box plus a 5-pixel gap.
                // They grow rightward from there.
                stackPanel1.SetValue(Canvas.LeftProperty, (canvas_width + 120) / 2 + 35);
                stackPanel1.SetValue(Canvas.TopProperty, (double)22 + 35 * i);
                //标注芯片引脚名称---可有可无
                var pinName = new TextBlock();
                // Matches the printed number: row i reads Pins[2 × pin_count − i − 1], so row 0
                // with 8 per side reads Pins[15], pin 16. This assumes the list is ordered by pin
                // number.
                pinName.Text = Pins[pin_count * 2 - i - 1].PinName;
                pinName.FontSize = 12;
                pinName.Foreground = Brushes.Blue;
                pinName.Margin = new Thickness(0, 0, 0, 0);
                pinName.HorizontalAlignment = HorizontalAlignment.Left;
                stackPanel1.Children.Add(pinName);
                if (!string.IsNullOrEmpty(Pins[pin_count * 2 - i - 1].FucName))
                {
                    // A prefix is used here, not a suffix, because on this side the function name
                    // follows the pin name when read outward.
                    Pins[pin_count * 2 - i - 1].FucName = "/" + Pins[pin_count * 2 - i - 1].FucName;
                    var funname = new TextBlock();
                    funname.Text = Pins[pin_count * 2 - i - 1].FucName;
                    funname.FontSize = 12;
                    funname.Foreground = Brushes.Red;
                    funname.Margin = new Thickness(0, 0, 0, 0);
                    funname.HorizontalAlignment = HorizontalAlignment.Left;
                    stackPanel1.Children.Add(funname);
                }
                // The order here mirrors the left side: pin name nearest the body, then function,
                // then description.
                if (!string.IsNullOrEmpty(Pins[pin_count * 2 - i - 1].DefName))//先是管脚名称，如果存在则将管脚名称显示在管脚的右侧
                {
                    var defname = new TextBlock();
                    defname.Text = Pins[pin_count * 2 - i - 1].DefName;
                    defname.FontSize = 12;
                    defname.Background = new SolidColorBrush(Color.FromArgb(255, 254, 212, 118));
                    defname.Foreground = new SolidColorBrush(Color.FromArgb(255, 3, 93, 48));
                    defname.Margin = new Thickness(10, 0, 0, 0);
                    defname.Padding = new Thickness(5, 0, 5, 0);
                    defname.HorizontalAlignment = HorizontalAlignment.Left;
                    stackPanel1.Children.Add(defname);
                }
            }
            #endregion

            //绘制芯片方向
            Image image = new Image();
            image.Width = 70;
            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/syledex.png"));
            MyCanvas.Children.Add(image);
            image.SetValue(Canvas.LeftProperty, (canvas_width - 120) / 2 + 25);
            // Vertically centred on the body and lifted 20 pixels. With a 300-tall body the image
            // top is at 130.
            image.SetValue(Canvas.TopProperty, rect.Height / 2 - 20);
            //绘制芯片类型和名称

            Label label = new Label();
            // The caption combines the chip and package arguments, for example "X-SOP16".
            label.Content = $"{ChipName}-{Package}";
            label.FontSize = 16;
            label.Margin = new Thickness(2, 0, 0, 0);
            label.Width = canvas_width;
            label.Foreground = new SolidColorBrush(Color.FromArgb(255, 30, 30, 30));
            MyCanvas.Children.Add(label);
            // Placed 10 pixels below the body, inside the 20-pixel margin added to the canvas
            // height.
            label.SetValue(Canvas.TopProperty, rect.Height + 10);
            label.HorizontalContentAlignment = HorizontalAlignment.Center;
        }
        /// <summary>
        /// Draws a four-sided package: a square body with pin_count pins on each side, numbered
        /// counter-clockwise from the top of the left side. Labels on the bottom and top sides are
        /// rotated to run vertically.
        /// </summary>
        public void DrawPackageQFN(string ChipName, string Package, List<PinDto> Pins)
        {
            MyCanvas.Children.Clear();
            // A quarter of the list goes on each side: 16 pins give 4 per side. Extra pins beyond
            // a multiple of four are not drawn.
            int pin_count = Pins.Count / 4;//计算单边引脚的个数
            double canvas_width = MyCanvas.Width;//获取画布的宽度
            // A fixed 390-pixel drawing height; the body and all four pin rows are centred in it.
            double qfn_height = 390;//绘制区域的高度
            //绘制背景
            Rectangle rect = new Rectangle();
            rect.Width = 180;
            rect.Height = 180;
            rect.Fill = Brushes.LightGray;
            rect.Stroke = Brushes.Gray;
            rect.StrokeThickness = 2;
            MyCanvas.Children.Add(rect);
            rect.SetValue(Canvas.LeftProperty, (canvas_width - 180) / 2);
            // The body top is 390 / 2 − 90 = 105, so the 180-high body spans y = 105 to 285.
            rect.SetValue(Canvas.TopProperty, qfn_height / 2 - 90);
            //小圆点
            Ellipse ellipse = new Ellipse();
            ellipse.Width = 15;
            ellipse.Height = 15;
            ellipse.Fill = Brushes.Gray;
            MyCanvas.Children.Add(ellipse);
            ellipse.SetValue(Canvas.LeftProperty, (canvas_width - 180) / 2 + 5);
            ellipse.SetValue(Canvas.TopProperty, qfn_height / 2 - 90+5);

            // The canvas height is fixed, unlike the two-row layout, which grows with the pin
            // count.
            MyCanvas.Height = 390;
            
            #region 绘制左边的引脚
            for (int i = 0; i < pin_count; i++)
            {
                Border border1 = new Border();
                border1.Width = 30;
                border1.Height = 18;
                border1.BorderThickness = new Thickness(2, 2, 0, 2);
                border1.BorderBrush = Brushes.Gray;
                border1.Background = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
                TextBlock textBlock1 = new TextBlock();
                // Left pins run 1 to pin_count from top to bottom, as in the two-row layout.
                textBlock1.Text = (i + 1).ToString();
                textBlock1.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock1.VerticalAlignment = VerticalAlignment.Center;
                border1.Child = textBlock1;
                MyCanvas.Children.Add(border1);
                border1.SetValue(Canvas.LeftProperty, (canvas_width - rect.Width) / 2 - 30);
                // Pins are spread along the side as 18-pixel boxes with equal gaps of (180 − 18 ×
                // 4) / 5 = 21.6, which fits four pins in five gaps. Row 0 top = 105 + 0 + 21.6 =
                // 126.6; row 3 top = 105 + 54 + 86.4 = 245.4, leaving 21.6 below it.
                border1.SetValue(Canvas.TopProperty, (qfn_height - rect.Height) / 2 + 18 * i + (rect.Height - 18 * 4) / 5 * (i + 1));
                StackPanel stackPanel1 = new StackPanel();
                stackPanel1.Orientation = Orientation.Horizontal;
                MyCanvas.Children.Add(stackPanel1);
                // Right-anchored as on the two-row layout. The panel's right edge is 40 pixels
                // left of the body: the 30-pixel box plus a 10-pixel gap.
                stackPanel1.SetValue(Canvas.RightProperty, (canvas_width + rect.Width) / 2 +30+ 10);
                stackPanel1.SetValue(Canvas.TopProperty, (qfn_height - rect.Height) / 2 + 18 * i + (rect.Height - 18 * 4) / 5 * (i + 1));
                //标注芯片引脚名称---可有可无
                if (!string.IsNullOrEmpty(Pins[i].DefName))//先读取管脚描述，如果存在则将管脚描述显示在管脚的左侧
                {
                    var desc = new TextBlock();
                    desc.Text = Pins[i].DefName;
                    desc.FontSize = 12;
                    desc.Background = new SolidColorBrush(Color.FromArgb(255, 254, 212, 118));
                    desc.Foreground = new SolidColorBrush(Color.FromArgb(255, 3, 93, 48));
                    desc.Margin = new Thickness(0, 0, 10, 0);
                    desc.Padding = new Thickness(5, 0, 5, 0);
                    desc.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanel1.Children.Add(desc);
                }

                if (!string.IsNullOrEmpty(Pins[i].FucName))
                {
                    Pins[i].FucName += "/";
                    var funname = new TextBlock();
                    funname.Text = Pins[i].FucName;
                    funname.FontSize = 12;
                    funname.Foreground = Brushes.Red;
                    funname.Margin = new Thickness(0, 0, 0, 0);
                    funname.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanel1.Children.Add(funname);
                }
                TextBlock pinName = new TextBlock();
                pinName.Text = Pins[i].PinName;
                pinName.FontSize = 12;
                pinName.Foreground = Brushes.Blue;
                pinName.HorizontalAlignment = HorizontalAlignment.Right;
                stackPanel1.Children.Add(pinName);
            }
            #endregion
            #region 绘制底部、右边和顶部的引脚
            for (int i = 0; i < pin_count; i++)
            {
                Border border1 = new Border();
                border1.Width = 18;
                border1.Height = 30;
                border1.BorderThickness = new Thickness(2, 0, 2, 2);
                border1.BorderBrush = Brushes.Gray;
                border1.Background = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
                TextBlock textBlock1 = new TextBlock();
                // Bottom pins continue the count from left to right: with 4 per side they are 5,
                // 6, 7 and 8.
                textBlock1.Text = (pin_count + i + 1).ToString();
                textBlock1.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock1.VerticalAlignment = VerticalAlignment.Center;
                border1.Child = textBlock1;
                MyCanvas.Children.Add(border1);
                // Same spacing as the left side, measured from the body's left edge. The boxes are
                // 18 wide and 30 tall because they stand vertically.
                border1.SetValue(Canvas.LeftProperty, (canvas_width - rect.Width) / 2+18*i+ (rect.Width - 18 * 4) / 5 * (i + 1));
                // The box top is the body bottom, (390 + 180) / 2 = 285. The top border is 0 so it
                // joins the body.
                border1.SetValue(Canvas.TopProperty, (qfn_height + rect.Height) / 2);
                StackPanel stackPanel1 = new StackPanel();
                stackPanel1.Orientation = Orientation.Horizontal;
                stackPanel1.HorizontalAlignment = HorizontalAlignment.Right;
                MyCanvas.Children.Add(stackPanel1);
                // Set through Canvas.Right with the same offset formula, so label i sits at the
                // mirrored position counted from the right. This is why it reads pin 2 × pin_count
                // − i (index 2 × pin_count − i − 1): the box at that spot.
                stackPanel1.SetValue(Canvas.RightProperty, (canvas_width - rect.Width) / 2 + 18 * i + (rect.Width - 18 * 4) / 5 * (i + 1));
                stackPanel1.SetValue(Canvas.TopProperty, (qfn_height + rect.Height) / 2 + 35-10);
                // A 270° rotation makes the text run bottom-to-top. RenderTransformOrigin (1, 1)
                // turns the panel about its bottom-right corner.
                RotateTransform rotateTransform = new RotateTransform(270);
                rotateTransform.CenterX = stackPanel1.ActualWidth / 2;
                rotateTransform.CenterY = stackPanel1.ActualHeight / 2;
                stackPanel1.RenderTransform = rotateTransform;
                stackPanel1.RenderTransformOrigin = new Point(1, 1);

                //标注芯片引脚名称---可有可无
                if (!string.IsNullOrEmpty(Pins[2 * pin_count - i - 1].DefName))//先读取管脚描述，如果存在则将管脚描述显示在管脚的左侧
                {
                    var desc = new TextBlock();
                    desc.Text = Pins[2 * pin_count - i - 1].DefName;
                    desc.FontSize = 12;
                    desc.Background = new SolidColorBrush(Color.FromArgb(255, 254, 212, 118));
                    desc.Foreground = new SolidColorBrush(Color.FromArgb(255, 3, 93, 48));
                    desc.Margin = new Thickness(0, 0, 10, 0);
                    desc.Padding = new Thickness(5, 0, 5, 0);
                    desc.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanel1.Children.Add(desc);
                }

                if (!string.IsNullOrEmpty(Pins[2 * pin_count - i - 1].FucName))
                {
                    Pins[2 * pin_count - i - 1].FucName += "/";
                    var funname = new TextBlock();
                    funname.Text = Pins[2 * pin_count - i - 1].FucName;
                    funname.FontSize = 12;
                    funname.Foreground = Brushes.Red;
                    funname.Margin = new Thickness(0, 0, 0, 0);
                    funname.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanel1.Children.Add(funname);
                }
                TextBlock pinName = new TextBlock();
                pinName.Text = Pins[2 * pin_count - i - 1].PinName;
                pinName.FontSize = 12;
                pinName.Foreground = Brushes.Blue;
                pinName.Margin = new Thickness(0, 0, 0, 0);
                pinName.HorizontalAlignment = HorizontalAlignment.Right;
                stackPanel1.Children.Add(pinName);
                //右边引脚
                Border border2 = new Border();
                border2.Width = 30;
                border2.Height = 18;
                border2.BorderThickness = new Thickness(0, 2, 2, 2);
                border2.BorderBrush = Brushes.Gray;
                border2.Background = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
                TextBlock textBlockRight = new TextBlock();
                // Right pins count down from the top: with 4 per side, row 0 shows 12 and row 3
                // shows 9.
                textBlockRight.Text = (pin_count * 3 - i).ToString();
                textBlockRight.HorizontalAlignment = HorizontalAlignment.Center;
                textBlockRight.VerticalAlignment = VerticalAlignment.Center;
                border2.Child = textBlockRight;
                MyCanvas.Children.Add(border2);
                // Starts at the body's right edge and uses the same vertical spacing as the left
                // side.
                border2.SetValue(Canvas.LeftProperty, ((canvas_width + rect.Width) / 2));
                border2.SetValue(Canvas.TopProperty, (qfn_height - rect.Height) / 2 + 18 * i + (rect.Height - 18 * 4) / 5 * (i + 1));

                StackPanel stackPanelRight = new StackPanel();
                stackPanelRight.Orientation = Orientation.Horizontal;
                MyCanvas.Children.Add(stackPanelRight);
                // 40 pixels past the body: the 30-pixel box and a 10-pixel gap.
                stackPanelRight.SetValue(Canvas.LeftProperty, (canvas_width + rect.Width) / 2 + 40);
                stackPanelRight.SetValue(Canvas.TopProperty, (qfn_height - rect.Height) / 2 + 18 * i + (rect.Height - 18 * 4) / 5 * (i + 1));
                //标注芯片引脚名称---可有可无

                TextBlock pinName2 = new TextBlock();
                // Index 3 × pin_count − i − 1 matches the printed number; row 0 with 4 per side
                // reads Pins[11].
                pinName2.Text = Pins[3 * pin_count - i - 1].PinName;
                pinName2.FontSize = 12;
                pinName2.Foreground = Brushes.Blue;
                pinName2.Margin = new Thickness(0, 0, 0, 0);
                pinName2.HorizontalAlignment = HorizontalAlignment.Left;
                stackPanelRight.Children.Add(pinName2);
                if (!string.IsNullOrEmpty(Pins[3 * pin_count - i - 1].FucName))
                {
                    Pins[3 * pin_count - i - 1].FucName = "/" + Pins[3 * pin_count - i - 1].FucName;
                    var funname = new TextBlock();
                    funname.Text = Pins[3 * pin_count - i - 1].FucName;
                    funname.FontSize = 12;
                    funname.Foreground = Brushes.Red;
                    funname.Margin = new Thickness(0, 0, 0, 0);
                    funname.HorizontalAlignment = HorizontalAlignment.Left;
                    stackPanelRight.Children.Add(funname);
                }
                if (!string.IsNullOrEmpty(Pins[3 * pin_count - i - 1].DefName))//先是管脚名称，如果存在则将管脚名称显示在管脚的右侧
                {
                    var defname = new TextBlock();
                    defname.Text = Pins[3 * pin_count - i - 1].DefName;
                    defname.FontSize = 12;
                    defname.Background = new SolidColorBrush(Color.FromArgb(255, 254, 212, 118));
                    defname.Foreground = new SolidColorBrush(Color.FromArgb(255, 3, 93, 48));
                    defname.Margin = new Thickness(10, 0, 0, 0);
                    defname.Padding = new Thickness(5, 0, 5, 0);
                    defname.HorizontalAlignment = HorizontalAlignment.Left;
                    stackPanelRight.Children.Add(defname);
                }
                //顶部引脚竖线
                Border border3 = new Border();
                border3.Width = 18;
                border3.Height = 30;
                border3.BorderThickness = new Thickness(2, 2, 2, 0);
                border3.BorderBrush = Brushes.Gray;
                border3.Background = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
                TextBlock textBlockTop = new TextBlock();
                // Top pins count down from left to right: with 4 per side, column 0 shows 16 and
                // column 3 shows 13.
                textBlockTop.Text = (pin_count * 4 - i).ToString();
                textBlockTop.HorizontalAlignment = HorizontalAlignment.Center;
                textBlockTop.VerticalAlignment = VerticalAlignment.Center;
                border3.Child = textBlockTop;
                MyCanvas.Children.Add(border3);
                border3.SetValue(Canvas.LeftProperty, (canvas_width - rect.Width) / 2+18*i + (rect.Width - 18 * 4) / 5 * (i + 1));
                // The box sits directly above the body: 105 − 30 = 75. The bottom border is 0 so
                // it joins the body.
                border3.SetValue(Canvas.TopProperty, (qfn_height - rect.Height) / 2 - 30);

                StackPanel stackPanelTop = new StackPanel();
                stackPanelTop.Orientation = Orientation.Horizontal;
                MyCanvas.Children.Add(stackPanelTop);
                stackPanelTop.SetValue(Canvas.LeftProperty, (canvas_width - rect.Width) / 2 + 18 * i + (rect.Width - 18 * 4) / 5 * (i + 1));
                // Placed 10 pixels above the box, at y = 65.
                stackPanelTop.SetValue(Canvas.TopProperty, (qfn_height - rect.Height) / 2 - 30-10);
                RotateTransform rotateTransform2 = new RotateTransform(270);
                rotateTransform2.CenterX = stackPanelTop.ActualWidth / 2;
                rotateTransform2.CenterY = stackPanelTop.ActualHeight / 2;
                stackPanelTop.RenderTransform = rotateTransform2;
                // The pivot is the panel's top-left corner, so after the 270° turn the text
                // extends upward from above the pin box.
                stackPanelTop.RenderTransformOrigin = new Point(0, 0);

                //标注芯片引脚名称---可有可无
                TextBlock pinName3 = new TextBlock();
                // The pin name is added first so that after rotation it is the part closest to the
                // pin box.
                pinName3.Text = Pins[4 * pin_count - i - 1].PinName;
                pinName3.FontSize = 12;
                pinName3.Foreground = Brushes.Blue;
                pinName3.Margin = new Thickness(0, 0, 0, 0);
                pinName3.HorizontalAlignment = HorizontalAlignment.Right;
                stackPanelTop.Children.Add(pinName3);
                if (!string.IsNullOrEmpty(Pins[4 * pin_count - i - 1].FucName))
                {
                    Pins[4 * pin_count - i - 1].FucName = "/" + Pins[4 * pin_count - i - 1].FucName;
                    var funname = new TextBlock();
                    funname.Text = Pins[4 * pin_count - i - 1].FucName;
                    funname.FontSize = 12;
                    funname.Foreground = Brushes.Red;
                    funname.Margin = new Thickness(0, 0, 0, 0);
                    funname.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanelTop.Children.Add(funname);
                }
                if (!string.IsNullOrEmpty(Pins[4 * pin_count - i - 1].DefName))//先是管脚名称，如果存在则将管脚名称显示在管脚的右侧
                {
                    var defname = new TextBlock();
                    defname.Text = Pins[4 * pin_count - i - 1].DefName;
                    defname.FontSize = 12;
                    defname.Background = new SolidColorBrush(Color.FromArgb(255, 254, 212, 118));
                    defname.Foreground = new SolidColorBrush(Color.FromArgb(255, 3, 93, 48));
                    defname.Margin = new Thickness(10, 0, 0, 0);
                    defname.Padding = new Thickness(5, 0, 5, 0);
                    defname.HorizontalAlignment = HorizontalAlignment.Right;
                    stackPanelTop.Children.Add(defname);
                }
            }
            #endregion
            //绘制芯片方向
            Image image = new Image();
            image.Width = 70;
            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/syledex.png"));
            MyCanvas.Children.Add(image);
            image.SetValue(Canvas.LeftProperty, (canvas_width - 120) / 2 + 25);
            image.SetValue(Canvas.TopProperty, (canvas_width- rect.Height) / 2-40);
        }
        #endregion

        #region 切换Package、重新绘制

        /// <summary>
        /// 切换Package
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_PackList_DropDownClosed(object sender, EventArgs e)
        {
            // Fetches a fresh list for the chosen package each time, replacing PinList.
            PinList = mf324PinHelper.GetPins("MF324", cb_PackList.Text);
            // Packages whose text starts with "QFN" get the four-sided layout; any other package
            // text uses the two-row layout.
            if (cb_PackList.Text.StartsWith("QFN"))
            {
                DrawPackageQFN("MF324", cb_PackList.Text, PinList);
            }
            else
            {
                DrawPackage("MF324", cb_PackList.Text, PinList);
            }
            
        }

        #endregion

        #region 选择后执行命令的下拉框

        /// <summary>
        /// Typed access to the DataContext set in the constructor. The cast throws if another type
        /// has been assigned.
        /// </summary>
        private ViewModels.MainViewModel ViewModel
        {
            get
            {
                return (ViewModels.MainViewModel)this.DataContext;
            }
        }

        /// <summary>
        /// DropDownClosed fires whenever the list closes, so the command runs even if the selection
        /// did not change. The selected item is passed as the parameter.
        /// </summary>
        private void cb_AppType_DropDownClosed(object sender, EventArgs e)
        {
            this.ViewModel.SelectAppTypeCommand.Execute(((ComboBox)sender).SelectedItem);
        }

        /// <summary>
        /// These handlers pass null; the commands are expected to read the current values from the
        /// view model's bound properties.
        /// </summary>
        private void cb_SpdCtrlMode_DropDownClosed(object sender, EventArgs e)
        {
            this.ViewModel.SelectSpdCtrlCommand.Execute(null);
        }

        private void cb_Direction_DropDownClosed(object sender, EventArgs e)
        {
            this.ViewModel.SelectDirectionCommand.Execute(null);
        }

        /// <summary>
        /// 引脚下拉框：Tag 是功能名称（Direction、FG、Debug、VSense、ISense、Key、Curve）
        /// </summary>
        private void cb_PinEnable_DropDownClosed(object sender, EventArgs e)
        {
            // One handler serves many pin combo boxes; the Tag tells the command which function is
            // changed.
            this.ViewModel.SelectPinEnableCommand.Execute(((ComboBox)sender).Tag);
        }

        private void cb_UserCtrlMode_DropDownClosed(object sender, EventArgs e)
        {
            this.ViewModel.SelectUserCtrlModeCommand.Execute(null);
        }

        private void cb_GearNum_DropDownClosed(object sender, EventArgs e)
        {
            this.ViewModel.SelectKeyGearCommand.Execute(null);
        }

        private void cb_CurveNum_DropDownClosed(object sender, EventArgs e)
        {
            this.ViewModel.SelectCurveCommand.Execute(null);
        }

        #endregion

        #region 99%的输入框相关操作判断

        /// <summary>
        /// Only digit characters get through. Because the regex looks for any non-digit, a
        /// multi-character input such as "1a" is refused as a whole.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var box = sender as TextBox;

            // A lone "0" is never kept as a leading digit. Typing another 0 is refused, and any
            // other digit clears the box first, so "0" then "5" gives "5", not "05".
            if (box.Text.StartsWith("0") && box.Text.Length == 1)
            {
                if (e.Text == "0")
                {
                    e.Handled = true;
                }
                else if (!Regex.IsMatch(e.Text, @"[^0-9]+"))
                {
                    box.Text = "";
                }
            }

            // This check also runs after the lone-zero case, so a non-digit typed after "0" is
            // refused without clearing the box.
            if (Regex.IsMatch(e.Text, @"[^0-9]+"))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Same digit-only and leading-zero rules as TextBox_PreviewTextInput, plus a cap so the
        /// resulting number never exceeds 100.
        /// </summary>
        private void TextBox_Duty_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var box = sender as TextBox;

            if (box.Text.StartsWith("0") && box.Text.Length == 1)
            {
                if (e.Text == "0")
                {
                    e.Handled = true;
                }
                else if (!Regex.IsMatch(e.Text, @"[^0-9]+"))
                {
                    box.Text = "";
                }
            }
            if (Regex.IsMatch(e.Text, @"[^0-9]+"))
            {
                e.Handled = true;
                return;
            }

            // With a selection, the typed text replaces it. For example, "50" with "5" selected
            // and "9" typed becomes "90", which is allowed.
            if (box.SelectionLength > 0)
            {
                // The check uses the text as it would look after the keystroke, not the current
                // text.
                if (int.TryParse(box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.Text), out int selectValue))
                {
                    if (selectValue > 100)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {

                // Without a selection the input goes in at the caret. For example, "12" with the
                // caret at the end plus "5" gives 125, which is over 100 and refused; "10" plus
                // "0" gives 100, which is allowed.
                if (int.TryParse(box.Text.Insert(box.SelectionStart, e.Text), out int value))
                {
                    if (value > 100)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a non-negative decimal: digits and at most one dot, which may not come first.
        /// </summary>
        private void TextBox_Dots_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var box = sender as TextBox;

            if (box.Text.StartsWith("0") && box.Text.Length == 1)
            {
                if (e.Text == "0")
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    // "0" followed by "." is let through, so "0.5" can be typed. The box is
                    // cleared only when another digit follows the zero.
                    if (e.Text == ".")
                    {
                        e.Handled = false;
                    }
                    else if (!Regex.IsMatch(e.Text, @"[^0-9]+"))
                    {
                        box.Text = "";
                    }

                }
            }
            // A dot is refused in an empty or blank box and in a box that already has one, for
            // example "3.1" plus "." is refused.
            if (string.IsNullOrWhiteSpace(box.Text) || box.Text.Contains("."))
            {
                if (e.Text == ".")
                {
                    e.Handled = true;
                    return;
                }
            }

            // Everything except digits and the dot is refused at this point.
            if (Regex.IsMatch(e.Text, @"[^0-9\.]+"))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 判断控件没有值时，显示为0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var box = sender as TextBox;
            // An emptied box falls back to "0", so bound numeric values are not left blank.
            if (string.IsNullOrEmpty(box.Text))
            {
                box.Text = "0";
            }
            else if (box.Text.EndsWith("."))
            {
                // A trailing dot is trimmed, so "3." becomes "3". Only one character is removed.
                box.Text = box.Text.Remove(box.Text.Length - 1, 1);
            }
        }

        #endregion

        #region 窗口

        private void btn_Vsense_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so the main window waits until the sense window closes.
            var winVsense = new WinVsense();
            winVsense.ShowDialog();
        }

        private void btn_Isense_Click(object sender, RoutedEventArgs e)
        {
            var winIsense = new WinIsense();
            winIsense.ShowDialog();
        }

        #endregion

        #region  文档的打开

        private void hd_Instructions_Click(object sender, RoutedEventArgs e)
        {
            // The folder is under the application's base directory. If the folder or a matching
            // file is missing, the click does nothing.
            string InstructionDir = AppDomain.CurrentDomain.BaseDirectory + "Sources//Instruction";
            string documentFile = string.Empty;
            if (Directory.Exists(InstructionDir))
            {
                DirectoryInfo root = new DirectoryInfo(InstructionDir);
                // Every file is checked, and a later match replaces an earlier one, so the one
                // opened depends on GetFiles order.
                foreach (FileInfo fileInfo in root.GetFiles())
                {
                    // The prefix match is case-sensitive, so files named with a different case are
                    // skipped.
                    if (fileInfo.Name.StartsWith("MF324_BLDC_Tool_UM"))
                    {
                        documentFile = fileInfo.FullName;
                    }
                }
            }
            if (!string.IsNullOrEmpty(documentFile))
            {
                // The file is passed straight to Process.Start, so it opens in whatever program
                // the system associates with its type.
                System.Diagnostics.Process.Start(documentFile);
            }
        }

        private void hd_Schematic_Click(object sender, RoutedEventArgs e)
        {
            string SchematicDir = AppDomain.CurrentDomain.BaseDirectory + "Sources//Schematic";
            string documentFile = string.Empty;
            if (Directory.Exists(SchematicDir))
            {
                DirectoryInfo root = new DirectoryInfo(SchematicDir);
                foreach (FileInfo fileInfo in root.GetFiles())
                {
                    // Any file ending in ".pdf" counts. The test is case-sensitive, so ".PDF"
                    // files are skipped.
                    if (fileInfo.Name.EndsWith(".pdf"))
                    {
                        documentFile = fileInfo.FullName;
                    }
                }

            }
            if (!string.IsNullOrEmpty(documentFile))
            {
                System.Diagnostics.Process.Start(documentFile);
            }
        }

        private void hd_Datasheet_Click(object sender, RoutedEventArgs e)
        {
            string DataSheetDir = AppDomain.CurrentDomain.BaseDirectory + "Sources//DataSheet";
            string documentFile = string.Empty;
            if (Directory.Exists(DataSheetDir))
            {
                DirectoryInfo root = new DirectoryInfo(DataSheetDir);
                foreach (FileInfo fileInfo in root.GetFiles())
                {
                    // As with the instructions, the last file whose name starts with this prefix
                    // is opened.
                    if (fileInfo.Name.StartsWith("MF324 datasheet"))
                    {
                        documentFile = fileInfo.FullName;
                    }
                }
            }
            if (!string.IsNullOrEmpty(documentFile))
            {
                System.Diagnostics.Process.Start(documentFile);
            }
        }
        #endregion
    }
}
