/*
 * Shows the property values queued in a list of transitions as a grid, one row per property:
 * either the Init values or the animated Props of each ItemTransition. Entries of other Transition
 * types are skipped. The constructor picks the table from showInit only after InitializeComponent
 * has created the list view.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

using VeldaRia;

namespace PelviFen {
    public partial class ShowTransitions:Form {
        private List<Transition> transitions;

        public ShowTransitions(List<Transition> transitions, bool showInit) {
            this.transitions = transitions;

            InitializeComponent();
            if (showInit) {
                labTitle.Text = "Initializations";
                BuildInitTable();
            } else {
                labTitle.Text = "Animations";
                BuildAnimTable();
            }
        }

        /// <summary>
        /// Rows hold item name, property, value and the transition's Duration. The name is written
        /// only on the first of consecutive rows for the same item, so each item's properties read
        /// as one group.
        /// </summary>
        private void BuildAnimTable() {
            lvItems.Items.Clear();
            string lastItem = "";
            foreach (Transition trans in transitions) {
                if (trans is ItemTransition) {
                    ItemTransition curItemTrans = (ItemTransition)trans;
                    Dictionary<string, object> propList = curItemTrans.Props ;
                    foreach (KeyValuePair<string, object> kv in propList) {
                        string key = kv.Key;
                        object val = kv.Value;
                        ListViewItem lvi = new ListViewItem();
                        lvItems.Items.Add(lvi);
                        string itemName = FloUtils.GetBestName(curItemTrans.TheItem);
                        if (itemName != lastItem)
                            lvi.Text = itemName;
                        lvi.SubItems.Add(key);
                        lvi.SubItems.Add(val.ToString());
                        lvi.SubItems.Add(curItemTrans.Duration.ToString());

                        lastItem = itemName;
                    }
                }
            } 
        }

        private void BuildInitTable() {
            lvItems.Items.Clear();
            // The Duration column is dropped here, and the rows below get only name, property and
            // value.
            lvItems.Columns.RemoveAt(3);
            string lastItem = "";
            foreach (Transition trans in transitions) {
                if (trans is ItemTransition) {
                    ItemTransition curItemTrans = (ItemTransition)trans;
                    Dictionary<string, object> propList = curItemTrans.Init;
                    foreach (KeyValuePair<string, object> kv in propList) {
                        string key = kv.Key;
                        object val = kv.Value;
                        ListViewItem lvi = new ListViewItem();
                        lvItems.Items.Add(lvi);
                        string itemName = FloUtils.GetBestName(curItemTrans.TheItem);
                        if (itemName != lastItem)
                            lvi.Text = itemName;
                        lvi.SubItems.Add(key);
                        lvi.SubItems.Add(val.ToString());

                        lastItem = itemName;
                    }
                }
            }
        }
    }
}
