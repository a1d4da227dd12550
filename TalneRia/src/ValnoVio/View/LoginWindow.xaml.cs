/*
 * Runs the sign-in window, which switches between registering a company and logging in with a
 * single main button. The Mode field decides which form is shown and what that button does. On
 * load, Mode is chosen from whether an e-mail is saved in settings, SetupView builds the matching
 * form, and user and company counts are fetched for display. The main button runs TryRegister or
 * TryLogin inside a WaitModal kept in the Modal field. A successful company login stores the user
 * globally, saves the e-mail and opens MainWindow.
 */
using TalneRia;
using TalneRia.Model.Base;
using TalneRia.Models;
using ValnoVio.Properties;
using ValnoVio.Utils;
using ValnoVio.View.Modal;
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using static TalneRia.Global;
using Config = TalneRia.Config;
using Helpers = TalneRia.Helpers;

namespace ValnoVio.View
{
    public partial class LoginWindow : Window
    {
        #region LocalVariables

        /// <summary>
        /// Kept as a field rather than a local because TryLogin calls Modal.ChangeProgress while
        /// running inside it, so it must be assigned before the task starts.
        /// </summary>
        WaitModal Modal;

        /// <summary>
        /// Unknown is the field's default value until Window_Loaded runs, and every switch in this
        /// class passes it to ErrorHandle.UnimplStateExc.
        /// </summary>
        private enum ViewMode
        {
            Unknown,
            Register,
            Login,
        }

        ViewMode Mode;

        /// <summary>
        /// A System.Timers.Timer, so Elapsed fires on a thread-pool thread rather than the UI
        /// thread; it may be null, which Window_Closing checks.
        /// </summary>
        private Timer Timer;

        PromoModel Promo;

        #endregion

        #region Initialize/Close

        public LoginWindow()
        {
            InitializeComponent();
            WindowManager.LW = this;

            // Making the main button the default lets Enter in any input trigger BtnMain_Click.
            this.BtnMain.IsDefault = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Timer != null)
            {
                this.Timer.Stop();
                this.Timer.Dispose();
            }
        }

        #endregion

        #region Loading (Url + LoadStats)

        /// <summary>
        /// This is an async void handler, so the whole body is wrapped in try/catch; otherwise an
        /// exception would escape to the dispatcher instead of being reported through ErrorHandle.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //--------- SetUp

                Mode = ViewMode.Login;
                // An empty saved e-mail opens the registration form, and TryLogin stores the
                // e-mail after a successful login.
                if (string.IsNullOrEmpty(Properties.Settings.Default.LoginEmail))
                {
                    Mode = ViewMode.Register;
                }

                SetupView();

                LblVersion.Text = Assembly.Info.FullVersion();

                //--------- Load
                UserModel stats = (await Ctrls.User.GetStats()).GetAs<UserModel>();
                if (stats != null)
                {
                    // The displayed counts are the server values plus configured offsets; for
                    // example, 40 users with USERCTN_BIAS 100 shows 140.
                    LblUsers.Text = "Registrovaní uživatelé: " + (stats.UserCount + Config.MainConfig.USERCTN_BIAS);
                    LblCompanies.Text = "Registrované firmy: " + (stats.CompanyCount + Config.MainConfig.COMPCTN_BIAS);
                }

                PromoPanel.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        //--------- Event

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Once the promo is invalid the timer is stopped, but this tick still continues and
            // writes the label one last time.
            if (!Promo.IsValid)
            {
                Timer.Stop();
            }

            // Elapsed runs off the UI thread, so the label is written through the dispatcher, and
            // Invoke blocks this timer thread until the update finishes.
            this.Dispatcher.Invoke(() =>
            {
                // One second is subtracted before formatting, so 1 day, 2 h, 3 min and 5 s left
                // shows as "01 : 02 : 03 : 04 "; D2 pads values to two digits but does not cut
                // longer ones such as 120 days.
                TimeSpan timeLeft = Promo.TimeLeft().Add(new TimeSpan(0, 0, -1));

                LblTimeLeft.Text = string.Format("{0:D2} : {1:D2} : {2:D2} : {3:D2} ", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
            });
        }

        #endregion

        #region Change View

        private async void BtnMain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (Mode)
                {
                    case ViewMode.Register:
                        await RegisterCompany();
                        break;

                    case ViewMode.Login:
                        await LoginCompany();
                        break;

                    case ViewMode.Unknown:
                    default:
                        ErrorHandle.UnimplStateExc(Mode, nameof(BtnMain_Click), this);
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        /// <summary>
        /// Hooked to the hyperlink that RegisterView and LoginView build, it flips Mode and
        /// rebuilds the form; in the Unknown case Mode stays unchanged and SetupView reports it
        /// again.
        /// </summary>
        private void LblSwitchHt_Click(object sender, RoutedEventArgs e)
        {
            switch (Mode)
            {
                case ViewMode.Login:
                    Mode = ViewMode.Register;
                    break;
                case ViewMode.Register:
                    Mode = ViewMode.Login;
                    break;
                case ViewMode.Unknown:
                default:

                    ErrorHandle.UnimplStateExc(Mode, nameof(LblSwitchHt_Click), this);
                    break;
            }

            SetupView();
        }

        private async void LblLostPass_Click(object sender, RoutedEventArgs e)
        {
            // Sends whatever is in the e-mail field, which may be empty, and the result of
            // ResetPass is not inspected.
            string email = this.UiEmail.InputText;

            await Ctrls.User.ResetPass(email);
        }

        private void SetupView()
        {
            try
            {
                switch (Mode)
                {
                    case ViewMode.Register:
                        RegisterView();
                        break;
                    case ViewMode.Login:
                        LoginView();
                        break;
                    case ViewMode.Unknown:
                    default:

                        ErrorHandle.UnimplStateExc(Mode.ToString(), nameof(SetupView), this);
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        private void RegisterView()
        {
            LblBlockTitle.Text = @"Vytvořit nový účet";

            // Inlines are cleared first so each toggle replaces the switch link instead of
            // appending another; every rebuild creates a fresh Hyperlink with the handler attached
            // once.
            LblSwitch.Inlines.Clear();
            LblSwitch.Inlines.Add(new Run("Již máte účet? "));
            Hyperlink hlink = new Hyperlink();
            hlink.Inlines.Add(new Run("Přihlašte se"));
            hlink.Click += this.LblSwitchHt_Click;
            LblSwitch.Inlines.Add(hlink);

            BtnMain.Content = "Registrovat";

            UiName.Visibility = Visibility.Visible;
            LblLostPass.Visibility = Visibility.Collapsed;
        }

        private void LoginView()
        {
            LblBlockTitle.Text = @"Přihlašte se";

            LblSwitch.Inlines.Clear();
            LblSwitch.Inlines.Add(new Run("Nemáte účet? "));
                Hyperlink hlink = new Hyperlink();
            hlink.Inlines.Add(new Run("Registrujte se"));
            hlink.Click += this.LblSwitchHt_Click;
            LblSwitch.Inlines.Add(hlink);

            BtnMain.Content = "Přihlásit";

            UiName.Visibility = Visibility.Collapsed;
            LblLostPass.Visibility = Visibility.Visible;

            UiEmail.SetInputText(Properties.Settings.Default.LoginEmail);
        }

        #endregion

        #region Web

        private async Task LoginCompany()
        {
            try
            {
                // A new WaitModal is created for each attempt, and assigning it before TryLogin
                // runs is what lets TryLogin report progress on it.
                Modal = new WaitModal();
                Modal.NewTask(TryLogin, "Přihlašuji se");
                await Modal.Start(this);

                // A non-null Global.User after the modal finishes means the login went through, so
                // this window hides; otherwise it stays open for another try.
                if (Global.User != null)
                {
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        private async Task RegisterCompany()
        {
            try
            {
                Modal = new WaitModal();
                Modal.NewTask(TryRegister, "Registruji společnost");
                await Modal.Start(this);
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        //--------- Worker

        private async Task TryRegister()
        {
            try
            {
                var name = UiName.TboxInput;
                var email = UiEmail.TboxInput;
                var pass = UiPassword.TboxPass;

                // If the answer is a return value, it is shown as a message; any other answer
                // counts as success and only raises a toast.
                ComModel comModel = await Ctrls.User.Register(name.Text, email.Text, pass.Password, true);

                if (comModel.IsRetval())
                {
                    Helpers.Ui.ShowMessage(comModel.AsRetval());
                }
                else
                {
                    Notification.ShowToast("Registrace","Registrace proběhla úspěšně, počkejte na validační email.");
                }
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        private async Task TryLogin()
        {
            try
            {
                var email = this.UiEmail.TboxInput;
                var pass = this.UiPassword.TboxPass;

                Modal.ChangeProgress("Přihlašuji");

                ComModel comModel;

                // When the e-mail is the literal "TalneRia", a fixed password from the code is
                // sent instead of the typed one.
                if (email.Text != "TalneRia")
                {
                    comModel = await Ctrls.User.Login(email.Text, pass.Password, true);
                }
                else
                {
                    comModel = await Ctrls.User.Login(email.Text, "<DEMO_ACCOUNT_PASSWORD>", true);
                }

                // If RetvalEx.Create builds something from the response, the method ends here with
                // no message, no login and no new window.
                if (RetvalEx.Create(comModel) != null)
                    return;

                if (comModel.IsRetval())
                {
                    Helpers.Ui.ShowMessage(comModel.AsRetval());
                }
                else
                {
                    UserModel user = comModel.GetAs<UserModel>();

                    if (user != null)
                    {
                        // Only company accounts may use the app; other accounts get an error and
                        // nothing is stored or opened.
                        if (!user.IsCompany)
                        {
                            Notification.ShowError($"Není možné se do aplikace přihlásit bez firemního účtu - uživatel {user.Nick} není firemní účet");
                            return;
                        }

                        // The user is stored before FetchUser runs, and the e-mail is saved and
                        // MainWindow opened only after both complete.
                        Global.Login(user);
                        await Global.FetchUser();

                        // Saving the e-mail makes the next start open in login mode with this value
                        // prefilled.
                        Properties.Settings.Default.LoginEmail = email.Text;
                        Properties.Settings.Default.Save();

                        WindowHelper.OpenNew<MainWindow>(this, false);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this);
            }
        }

        #endregion


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
