/*
 * Polls every half second for the window in front and shows its caption and class in two text
 * fields, each with a button that copies it to the clipboard. The constructor starts the timer and
 * stores the window's own handle once SourceInitialized fires. OnTick skips the case of no
 * foreground window and this window itself, so the fields keep showing the last other window. Main
 * runs the window as an STA WPF application.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace WindowPeek
{
    /// <summary>
    /// Follows the window in front, leaving out its own, and shows that window's caption and class.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so OnTick can set the text fields directly.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
        private IntPtr _ownWindow;

        public MainWindow()
        {
            InitializeComponent();
            // The handle exists only after SourceInitialized. Read in the constructor, it would
            // still be zero.
            SourceInitialized += (sender, e) => _ownWindow = new WindowInteropHelper(this).Handle;
            _timer.Tick += OnTick;
            _timer.Start();
        }

        /// <summary>
        /// WPF needs its UI thread to be STA.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            new Application().Run(new MainWindow());
        }

        private void OnTick(object sender, EventArgs e)
        {
            IntPtr window = GetForegroundWindow();
            // Skipping its own window keeps the shown values when the user switches here to press
            // a copy button.
            if (window == IntPtr.Zero || window == _ownWindow)
            {
                return;
            }

            // GetWindowText fills at most 511 characters plus the terminating null, so longer
            // captions are cut off.
            var text = new StringBuilder(512);
            GetWindowText(window, text, text.Capacity);
            CaptionText.Text = text.ToString();
            // Clear keeps the 512 capacity, so the same buffer serves GetClassName.
            text.Clear();
            GetClassName(window, text, text.Capacity);
            ClassText.Text = text.ToString();
        }

        private void OnCopyCaption(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(CaptionText.Text);
        }

        private void OnCopyClass(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(ClassText.Text);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// CharSet.Unicode binds the wide-character (W) versions of these functions, matching
        /// .NET's UTF-16 strings.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr window, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr window, StringBuilder className, int maxCount);
    }
}
