/*
 * Shows the signed-in user's dashboard and lets them submit edits to their profile. On load, a
 * wait modal runs UpdateUi, which refreshes the user and fills in the company state, job counts,
 * location labels, subscription time and profile picture. Every control write in UpdateUi goes
 * through the dispatcher. The edit toggle makes the text boxes writable and swaps the location
 * labels for cascading country, province and region combo boxes, whose handlers refill the next
 * list and copy each pick back to its label. Sending builds a UserModel from the fields and
 * submits it through a second modal; on success the view reloads and calls the toggle again to
 * leave edit mode.
 */
using TalneRia;
using TalneRia.Model.Base;
using TalneRia.Models;
using ValnoVio.Utils;
using ValnoVio.View.Content.Base;
using ValnoVio.View.Modal;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValnoVio.View.Content
{
    /// <summary>
    /// Interaction logic for MainWindowContentDashboard.xaml
    /// </summary>
    public partial class MainWindowContentDashboard : UserControl
    {
        public MainWindowContent MainWindowContent;

        /// <summary>
        /// Holds the wait modal of the current background task; load and send each replace it, and
        /// UpdateUi reports progress through whichever instance is current.
        /// </summary>
        WaitModal Modal;

        /// <summary>
        /// Starts false, so text boxes begin read-only; only BtnEdit_Click flips it.
        /// </summary>
        bool EditingMode;

        #region REGION - Constructors

        public MainWindowContentDashboard(string title)
        {
            InitializeComponent();
            MainWindowContent = new(title);

            WindowManager.Tbar.LblTitle.Text = title;
            // Bindings in the XAML resolve against the global user object.
            DataContext = Global.User;
        }

        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Modal = new();
                Modal.NewTask(UpdateUi, "Připravuji informace");

                // Any failure while starting or running the modal is passed to ErrorHandle, and
                // the text box setup below runs either way.
                await Modal.Start(WindowManager.MW);
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this, nameof(UserControl_Loaded));
            }

            // Applies the current editing state to every text box in the visual tree, so on first
            // load all are read-only with an arrow cursor.
            var tbx = WindowHelper.FindVisualChildren<TextBox>(this);
            foreach (var item in tbx)
            {
                item.IsReadOnly = !EditingMode;
                item.Cursor = EditingMode ? System.Windows.Input.Cursors.IBeam : System.Windows.Input.Cursors.Arrow;
            }
        }
        #endregion

        #region Events

        #region Editing data in dashboard

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Each call flips the mode, and TrySendChanges also calls this handler after a
            // successful send to leave edit mode.
            EditingMode = !EditingMode;

            var tbx = WindowHelper.FindVisualChildren<TextBox>(this);
            foreach (var item in tbx)
            {
                item.IsReadOnly = !EditingMode;
                item.Cursor = EditingMode ? System.Windows.Input.Cursors.IBeam : System.Windows.Input.Cursors.Arrow;
            }

            // Outside edit mode the labels are shown; inside it the combo boxes and the send
            // button replace them.
            LblCountry.Visibility = !EditingMode ? Visibility.Visible : Visibility.Collapsed;
            LblProvince.Visibility = !EditingMode ? Visibility.Visible : Visibility.Collapsed;
            LblRegion.Visibility = !EditingMode ? Visibility.Visible : Visibility.Collapsed;

            CboxCountry.Visibility = EditingMode ? Visibility.Visible : Visibility.Collapsed;
            CboxProvince.Visibility = EditingMode ? Visibility.Visible : Visibility.Collapsed;
            CboxRegion.Visibility = EditingMode ? Visibility.Visible : Visibility.Collapsed;

            BtnSend.Visibility = EditingMode ? Visibility.Visible : Visibility.Collapsed;

            // Leaving edit mode does not restore the labels, so they keep whatever the combo
            // handlers last wrote into them.
            if (EditingMode)
            {
                BtnEdit.Content = "Zrušit změny";

                CboxCountry.ItemsSource = TalneRia.Data.World.Country.Countries.Values;

                // Setting SelectedItem raises CboxCountry_SelectionChanged, which fills the
                // province list. If the label's country is not found, the first country is
                // selected instead. The province and region are picked from their labels too, so
                // an unchanged location is sent as it stands.
                CboxCountry.SelectedItem = TalneRia.Data.World.Country.GetCountry(LblCountry.Text);
                if (CboxCountry.SelectedItem == null)
                    CboxCountry.SelectedIndex = 0;
                CboxProvince.SelectedItem = TalneRia.Data.World.Country.GetProvince(LblCountry.Text, LblProvince.Text);
                CboxRegion.SelectedItem = TalneRia.Data.World.Country.GetRegion(LblCountry.Text, LblProvince.Text, LblRegion.Text);
            }
            else
                BtnEdit.Content = "Editovat";
        }

        private async void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Modal = new();
                Modal.NewTask(TrySendChanges, "Odesílám změny");
                // Passes null as the owner, where loading passes the main window.
                await Modal.Start(null);
            }
            catch (Exception ex)
            {
                ErrorHandle.Exception(ex, this, "SendChanges");
            }
        }

        private void CboxCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If a province was selected, clearing it raises CboxProvince_SelectionChanged, which
            // also empties the region list.
            CboxProvince.SelectedIndex = -1;

            var country = (TalneRia.Data.World.Country)CboxCountry.SelectedItem;

            // A cleared country selection returns here and leaves the label unchanged.
            if (country == null)
                return;

            CboxProvince.ItemsSource = country.Provinces;

            // Keeps the label in step with the pick, so it shows the new value once edit mode
            // ends.
            LblCountry.Text = country.ToString();
        }

        private void CboxProvince_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CboxRegion.SelectedIndex = -1;
            // Emptying the list means no region of the previous province can stay selectable.
            CboxRegion.ItemsSource = null;

            var province = (TalneRia.Data.World.Province)CboxProvince.SelectedItem;

            if (province == null)
                return;

            CboxRegion.ItemsSource = province.Regions;

            LblProvince.Text = province.ToString();
        }

        private void CboxRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var region = (TalneRia.Data.World.Region)CboxRegion.SelectedItem;

            if (region == null)
                return;

            LblRegion.Text = region.ToString();
        }

        private async Task UpdateUi()
        {
            // Control access is wrapped in Application.Current.Dispatcher.Invoke so this method
            // can run off the UI thread.
            Application.Current.Dispatcher.Invoke(() => Modal.ChangeProgress("Zpracovávám informace"));
            await Global.FetchUser();

            var cpstate = Global.User.CpState;

            Application.Current.Dispatcher.Invoke(() =>
            {
                DsCompanyState.ColorStatus = EnumToColor.CpStateColor(cpstate);
                DsCompanyState.LblTextValue.Text = Global.User.CpStateToString();
            });

            // A null response is replaced by a new JobModel, so the counts then come from that
            // fresh model.
            var resp = await Global.Ctrls.Jobs.Stats(Global.MyId());
            resp ??= new JobModel();
            var jmodel = resp.GetAs<JobModel>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                DsActiveJobs.LblTextValue.Text = jmodel.ActiveCount.ToString();
                DsPublishedJobs.LblTextValue.Text = jmodel.PublishedCount.ToString();

                LblCountry.Text = Global.User.Country;
                LblProvince.Text = Global.User.Province;
                LblRegion.Text = Global.User.Region;
            });

            // A return-value response is shown as a message and ends the method early, so the
            // subscription fields and profile picture are not updated.
            var cresp = await Global.Ctrls.Subs.GetSum(Global.MyId(), EntityType.User);
            if (cresp.IsRetval())
            {
                TalneRia.Helpers.Ui.ShowMessage(cresp.AsRetval());
                return;
            }

            var subscription = cresp.GetAs<SubscriptionModel>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (subscription != null)
                {
                    // For example, RemainingDays 30 shows today plus 30 days in dd.MM.yyyy form
                    // and "30 dní".
                    DsReg.LblRem.Text = "Do: " + DateTime.Now.AddDays(subscription.RemainingDays).ToString("dd.MM.yyyy");
                    DsReg.LblDays.Text = subscription.RemainingDays.ToString() + " dní";
                }
                else
                {
                    DsReg.LblRem.Text = "Do: ???";
                    DsReg.LblDays.Text = "??? dní";
                }
            });

            // Loaded last, after all text fields are filled.
            await UiProfilePic.LoadImage();
        }

        private async Task TrySendChanges()
        {
            // Location fields take the selected items' strings and are null when a combo box has
            // no selection; text boxes are sent as typed.
            UserModel model = new()
            {
                Ico = TboxCompIn.Text,
                Nick = TboxCompName.Text,

                Province = CboxProvince.SelectedItem?.ToString(),
                Region = CboxRegion.SelectedItem?.ToString(),

                AdminEmail = TboxAdminEmail.Text,
                AdminName = TboxAdminName.Text,
                AdminPhone = TboxAdminPhone.Text,

                Bio = TboxCompBio.Text,

                ContactEmail = TboxContEmail.Text,
                ContactName = TboxContName.Text,
                ContactPhone = TboxContPhone.Text,

                Country = CboxCountry.SelectedItem?.ToString(),
            };


            // The user's own id fills both id arguments of the change request.
            var id = Global.User.Id;

            var resp = await Global.Ctrls.Change.Add(id, id, EntityType.User, model);
            if (resp.IsRetval())
            {
                TalneRia.Helpers.Ui.ShowMessage(resp.AsRetval());
                return;
            }
            else
            {
                var change = resp.GetAs<ChangeModel>();

                // If no ChangeModel comes back, nothing is shown and edit mode stays on.
                if (change != null)
                {
                    MessageBox.Show("Změny odeslány ke schválení");
                    await UpdateUi();
                    // Default arguments are enough because the toggle reads neither; it hides the
                    // combo boxes and makes the text boxes read-only again.
                    BtnEdit_Click(default,default);
                }
            }
        }
        #endregion

        /// <summary>
        /// Acts only when the click lands on a TextBlock. Trace when the list is open: it closes,
        /// selects the item whose text matches, and the recursive call reopens it; back here the
        /// final toggle closes it again. When the list is closed, the toggle simply opens it.
        /// </summary>
        private void Cbox_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var cbox = (ComboBox)sender;

            if (e.OriginalSource.GetType() != typeof(TextBlock))
                return;

            if (cbox.IsDropDownOpen == true)
            {
                var tb = (TextBlock)e.OriginalSource;
                cbox.IsDropDownOpen = false;
                // Every item must be a MapPart for the cast to work; if no item text matches,
                // FirstOrDefault gives null and the selection is cleared.
                cbox.SelectedItem = cbox.Items.Cast<TalneRia.Data.World.MapPart>().FirstOrDefault(x => x.ToString() == tb.Text);
                Cbox_MouseLeftButtonDown(sender, e);
            }
            cbox.IsDropDownOpen = !cbox.IsDropDownOpen;

        }
        #endregion
    }
}
