/*
 * Shows a form for creating a new job posting or editing an existing one, with the mode chosen by
 * SetupView from the id it is given. In edit mode, ViewEdit loads the job and fills the text
 * fields and check boxes. The main button runs the add or update step inside a WaitModal. That
 * step sets the shared AllOk flag only when the jobs controller returns no error, and afterwards
 * the window goes back to the main window and closes only if AllOk is true.
 */
namespace ValnoVio.View
{
    using System;
    using System.Windows;

    public partial class AddJobWindow : Window
    {
        /// <summary>
        /// Set by SetupView; until then it keeps the enum default, Add.
        /// </summary>
        ViewMode Mode;
        Modal.WaitModal Modal;
        /// <summary>
        /// Reset to false before each modal run and set to true by TryAddNewJob or TryUpdateJob
        /// only on success, so a failed call leaves the window open for another try.
        /// </summary>
        bool AllOk;
        /// <summary>
        /// Assigned only in edit mode, and read by TryUpdateJob to name the job being changed.
        /// </summary>
        string id;
        public AddJobWindow ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing always brings the main window back, whether or not anything was saved.
        /// </summary>
        private void BtnClose_Click ( object sender, RoutedEventArgs e )
        {
            WindowManager.MW.Show();
            Close();
        }

        private async void BtnMain_Click ( object sender, RoutedEventArgs e )
        {
            switch ( Mode )
            {
                case ViewMode.Add:
                    await AddNew();
                    break;
                case ViewMode.Edit:
                    await UpdateJob();
                    break;
                default:
                    // Every ViewMode value is handled above, so this only fires for a value outside
                    // the enum.
                    throw new Exception ( "Unimplemented state in AddJobWindow.BtnMain_Click" );
            }
        }

        /// <summary>
        /// The default "-1" means create. For example, SetupView("42") stores "42" in id, sets Mode
        /// to Edit and loads that job with ViewEdit("42").
        /// </summary>
        public void SetupView ( string id = "-1" )
        {
            bool isCreate = id == "-1";
            if ( ! isCreate )
                this.id = id;
            Mode = isCreate ? ViewMode.Add : ViewMode.Edit;
            if ( isCreate )
                ViewAdd();
            else
                ViewEdit ( id );
        }

        public void ViewAdd()
        {
            this.BtnMain.Content = "Odeslat";
        }

        /// <summary>
        /// If GetById returns a retval, its message is shown and the method returns, so the fields
        /// stay as they were and the button keeps its current caption.
        /// </summary>
        public async void ViewEdit ( string id )
        {
            var comRetv = await TalneRia.Global.Ctrls.Jobs.GetById ( id );
            if ( comRetv.IsRetval() )
            {
                TalneRia.Helpers.Ui.ShowMessage ( comRetv.AsRetval() );
                return;
            }

            var ex = comRetv.GetAs<TalneRia.Models.JobModel>();
            JiName.TboxInput.Text = ex.Title;
            JiDesc.TboxInput.Text = ex.Desc;
            JiPlace.TboxInput.Text = ex.Place;
            // A stored value counts as a licence requirement only when it equals 1; any other
            // value leaves the box unchecked.
            JiExt.JobExtCheckBoxGroupReqs["b"].IsChecked = ex.LicB == 1;
            JiExt.JobExtCheckBoxGroupReqs["c"].IsChecked = ex.LicC == 1;
            JiExt.JobExtCheckBoxGroupReqs["d"].IsChecked = ex.LicD == 1;
            JiExt.JobExtCheckBoxGroupReqs["e"].IsChecked = ex.LicE == 1;
            JiExt.JobExtCheckBoxGroupReqs["prof"].IsChecked = ex.Prof == 1;

            BtnMain.Content = "Aktualizovat";
        }

        /// <summary>
        /// Errors thrown while running the modal, or by the task inside it, are passed to
        /// ErrorHandle together with this window.
        /// </summary>
        async System.Threading.Tasks.Task AddNew()
        {
            try
            {
                AllOk = false;
                this.Modal = new Modal.WaitModal();
                this.Modal.NewTask ( TryAddNewJob, "Přidávám inzerci práce" );
                await Modal.Start ( this );
                // Showing, refreshing and closing windows are done through the application
                // dispatcher after the modal has finished, and only when the task reported
                // success.
                System.Windows.Application.Current.Dispatcher.Invoke ( () => {
                    if ( AllOk )
                    {
                        WindowManager.MW.Show();
                        WindowManager.MW.RefreshJobs();
                        this.Close();
                    }
                });

            }catch ( Exception err )
            {
                TalneRia.ErrorHandle.Exception ( err, this, nameof ( AddNew ) );
            }
        }

        /// <summary>
        /// Works the same way as AddNew, except that the main window's job list is not refreshed
        /// afterwards.
        /// </summary>
        async System.Threading.Tasks.Task UpdateJob()
        {
            try
            {
                AllOk = false;
                this.Modal = new Modal.WaitModal();
                this.Modal.NewTask ( TryUpdateJob, "Upravuji inzerci práce" );
                await Modal.Start ( this );
                System.Windows.Application.Current.Dispatcher.Invoke ( () => {
                    if ( AllOk )
                    {
                        WindowManager.MW.Show();
                        this.Close();
                    }
                } );
            }
            catch ( Exception err )
            {
                TalneRia.ErrorHandle.Exception ( err, this, nameof ( UpdateJob ) );
            }
        }

        async System.Threading.Tasks.Task TryAddNewJob()
        {
            try
            {
                // Each requirement box must be checked or unchecked, not indeterminate, because
                // IsChecked.Value is read directly; a checked box becomes 1 and an unchecked one
                // 0.
                var ext = new TalneRia.Models.JobModel.JobExt()
                {
                    LicB = JiExt.JobExtCheckBoxGroupReqs["b"].IsChecked.Value == true ? 1 : 0,
                    LicC = JiExt.JobExtCheckBoxGroupReqs["c"].IsChecked.Value == true ? 1 : 0,
                    LicD = JiExt.JobExtCheckBoxGroupReqs["d"].IsChecked.Value == true ? 1 : 0,
                    LicE = JiExt.JobExtCheckBoxGroupReqs["e"].IsChecked.Value == true ? 1 : 0,
                    Prof = JiExt.JobExtCheckBoxGroupReqs["prof"].IsChecked.Value == true ? 1 : 0
                };

                // RetvalEx.Create gives null when the add succeeded, and otherwise an object whose
                // Message describes the problem.
                RetvalEx addJobResult = RetvalEx.Create ( await TalneRia.Global.Ctrls.Jobs.Add (
                    TalneRia.Global.MyId(), 30, 
                    JiName.TboxInput.Text,
                    JiDesc.TboxInput.Text,
                    JiPlace.TboxInput.Text,
                    ext
                    ) );
                // On failure the message is shown as a toast, and the early return keeps AllOk
                // false.
                if ( addJobResult != null )
                {
                    Utils.Notification.ShowToast ( "Výsledek", addJobResult.Message );
                    return;
                }
                
                AllOk = true;
            }
            catch ( Exception err )
            {
                throw err;
            }
        }

        async System.Threading.Tasks.Task TryUpdateJob()
        {
            try
            {
                var ext = new TalneRia.Models.JobModel.JobExt()
                {
                    LicB = JiExt.JobExtCheckBoxGroupReqs["b"].IsChecked.Value == true ? 1 : 0,
                    LicC = JiExt.JobExtCheckBoxGroupReqs["c"].IsChecked.Value == true ? 1 : 0,
                    LicD = JiExt.JobExtCheckBoxGroupReqs["d"].IsChecked.Value == true ? 1 : 0,
                    LicE = JiExt.JobExtCheckBoxGroupReqs["e"].IsChecked.Value == true ? 1 : 0,
                    Prof = JiExt.JobExtCheckBoxGroupReqs["prof"].IsChecked.Value == true ? 1 : 0
                };

                // Uses the id stored by SetupView, so this path only makes sense after the window
                // has been set up in edit mode.
                RetvalEx updateJobResult = RetvalEx.Create ( await TalneRia.Global.Ctrls.Jobs.Update (
                    this.id,
                    TalneRia.Global.MyId(),
                    JiName.TboxInput.Text,
                    JiDesc.TboxInput.Text,
                    JiPlace.TboxInput.Text,
                    ext
                    ) );
                // As in TryAddNewJob, a non-null result means the update did not go through, and
                // AllOk stays false.
                if ( updateJobResult != null )
                {
                    Utils.Notification.ShowToast ( "Výsledek", updateJobResult.Message );
                    return;
                }

                AllOk = true;
            }
            catch ( Exception err )
            {
                throw err;
            }
        }

        /// <summary>
        /// Selects whether the main button creates a new job or updates the one named by id.
        /// </summary>
        enum ViewMode
        {
            Add,
            Edit

        }
    }
}
