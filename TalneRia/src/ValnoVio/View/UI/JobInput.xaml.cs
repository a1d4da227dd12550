using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// A titled field of the job form: a text box, or with IsReqs the check boxes of the job's
    /// conditions, keyed as the server names them (b, c, d, e, prof).
    /// </summary>
    public partial class JobInput : UserControl
    {
        public Dictionary<string, CheckBox> JobExtCheckBoxGroupReqs;

        public string Title
        {
            set => LblTitle.Text = value;
        }

        public bool IsReqs
        {
            set
            {
                TboxInput.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                PanelReqs.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public JobInput()
        {
            InitializeComponent();
            JobExtCheckBoxGroupReqs = new Dictionary<string, CheckBox>()
            {
                { "b", CboxB }, { "c", CboxC }, { "d", CboxD }, { "e", CboxE }, { "prof", CboxProf },
            };
        }
    }
}
