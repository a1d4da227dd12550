/*
 * Lists the current user's job postings as tiles. On load the main window is hidden while a wait
 * modal runs the refresh, and then the window is shown again. The refresh reloads the user,
 * fetches the job list and then each job's subscription to build a tile. Any failed reply shows a
 * message and stops the refresh. The add button and the tiles stay only when the company state is
 * EditConfirmed.
 */
using TalneRia;
using TalneRia.Helpers;
using TalneRia.Model.Base;
using TalneRia.Models;
using ValnoVio.View.Content.Base;
using ValnoVio.View.Modal;
using ValnoVio.View.UI;
using ValnoVio.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValnoVio.Styles;
using System.Threading.Tasks;

namespace ValnoVio.View.Content
{
    public partial class MainWindowContentJobs : UserControl
    {
        public MainWindowContent MainWindowContent;
        /// <summary>
        /// Created anew on each load, and carries the refresh task.
        /// </summary>
        WaitModal Modal;

        public MainWindowContentJobs(string title)
        {
            InitializeComponent();
            MainWindowContent = new MainWindowContent(title);
            WindowManager.Tbar.LblTitle.Text = title;
        }

        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Modal = new();
                WindowManager.MW.Hide();
                // The refresh is queued before Start is awaited, so the window is shown only after
                // that await ends.
                Modal.NewTask(RefreshJobsAsync, "Stahuji seznam inzercí");
                await Modal.Start(WindowManager.MW);
                // Dispatcher.Invoke runs Show on the UI thread, whatever thread the code after the
                // await resumes on.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    WindowManager.MW.Show();
                });
            }
            catch (Exception ex)
            {
                // In an async void handler an uncaught exception would escape, so it is passed to
                // ErrorHandle with this control as source.
                ErrorHandle.Exception(ex, source: this);
            }
        }

        private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            throw new Exception("Not implemented");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            WindowHelper.OpenNew<AddJobWindow>(WindowManager.MW).SetupView();
        }

        private async Task RefreshJobsAsync()
        {
            // Clearing first keeps a repeated refresh from duplicating tiles.
            Panel.Children.Clear();
            await Global.FetchUser();
            ComModel jobs = await Global.Ctrls.Jobs.MyList(Global.MyId());
            // A retval reply is shown to the user, and no tiles are built.
            if (jobs.IsRetval())
            {
                Ui.ShowMessage(jobs.AsRetval());
                return;
            }
            foreach (EntityModel jobEntity in jobs.GetAs<JobsList>().GetMembers())
            {
                JobModel job = jobEntity.GetAs<JobModel>();
                // One awaited request per job, in sequence, so N jobs cost N more calls after the
                // list.
                ComModel subs = await Global.Ctrls.Subs.Detail(MyId: Global.MyId(), ModelId: job.Id, Type: EntityType.Job);
                if (subs.IsRetval())
                {
                    Ui.ShowMessage(subs.AsRetval());
                    return;
                }
                SubscriptionModel s = subs.GetAs<SubscriptionModel>();
                // A missing subscription also stops the whole refresh: tiles added so far stay,
                // and the button and label updates below are skipped.
                if (s == null)
                {
                    Ui.ShowMessage(subs.AsRetval());
                    return;
                }
                // Called before PublishDate and ValidDate are read into the tile.
                job.InitTileDetail();
                JobTile tile = new()
                {
                    LblTitle = { Text = job.Title },
                    LblFrom = { Text = s.Days != 0 ? job.PublishDate : "???" },
                    LblTo = { Text = s.Days != 0 ? job.ValidDate : "???" },
                    LblStatus =
                    {
                        Text = job.JobStateToString(),
                        Foreground = new System.Windows.Media.SolidColorBrush(EnumToColor.JobStateColor(job.State))
                    },
                    Model = job,
                };
                Panel.Children.Add(tile);
            }
            // Tiles are built before the state check, so for an unconfirmed company they are added
            // and then removed by the clear below.
            BtnAdd.Visibility = Global.User.CpState == CompanyState.EditConfirmed ? Visibility.Visible : Visibility.Hidden;
            LblInfo.Visibility = Visibility.Visible;
            if (Global.User.CpState == CompanyState.EditConfirmed)
            {
                // The count is taken from the same reply. With zero jobs the info label stays
                // visible with the empty-list text.
                if (jobs.GetAs<JobsList>().GetMembers().Count == 0)
                {
                    LblInfo.Text = "Žádná zveřejněná inzerce práce";
                }
                else
                {
                    LblInfo.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // An unconfirmed account sees only this text, because the panel is emptied even
                // when jobs were found.
                LblInfo.Text = "Pouze pro aktivované (schválené) účty";
                Panel.Children.Clear();
            }
        }

        private async void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
