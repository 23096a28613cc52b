/*
 * Starts the app: on launch it makes a new frame the window's content, navigates that frame to
 * MainPage with the launch arguments, then activates the window so it shows.
 */
namespace i8172W_FRNET_Modules_Csharp
{
    sealed partial class App : Windows.UI.Xaml.Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        protected override void OnLaunched(Windows.ApplicationModel.Activation.LaunchActivatedEventArgs e)
        {
            Windows.UI.Xaml.Controls.Frame rootFrame = new Windows.UI.Xaml.Controls.Frame();

            Windows.UI.Xaml.Window.Current.Content = rootFrame;
            rootFrame.Navigate(typeof(MainPage), e.Arguments);
            Windows.UI.Xaml.Window.Current.Activate();
        }
    }
}
