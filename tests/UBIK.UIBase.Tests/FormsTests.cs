/*
 * Checks the list view column sorter, the exception dialog and the localized strings. The dialog
 * is modal, so its contents are read by a TestSupport handler that is set up before it opens.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UBIK.UIBase.Localization;
using UBIK.UIBase.Resources;
using Xunit;

namespace UBIK.UIBase.Tests
{
    public class FormsTests
    {
        [Fact]
        public void ListViewColumnSorterSortsByTheColumnText()
        {
            ListView list = new ListView { View = View.Details };
            list.CreateControl();
            // Column 1 holds 9, 10 and A; compared as text, "10" sorts before "9" and both before
            // "A", so ascending gives b a c and descending gives c a b.
            foreach (string[] row in new[] { new[] { "a", "9" }, new[] { "b", "10" }, new[] { "c", "A" } })
                list.Items.Add(new ListViewItem(row));
            ListViewColumnSorter sorter = new ListViewColumnSorter { SortColumn = 1, Order = SortOrder.Ascending };
            list.ListViewItemSorter = sorter;
            list.Sort();
            Assert.Equal("b a c", string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.Text)));
            sorter.Order = SortOrder.Descending;
            list.Sort();
            Assert.Equal("c a b", string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.Text)));
            sorter.Order = SortOrder.None;
            // With no order set, the sorter rates every pair as equal.
            Assert.Equal(0, sorter.Compare(list.Items[0], list.Items[1]));
        }

        [Fact]
        public void ExceptionBoxShowsTheFullTextAndReturnsOk()
        {
            Exception ex;
            try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
            catch (Exception caught) { ex = caught; }
            Form shown = null;
            string details = null, message = null;
            TestSupport.ClickButtonOfNextDialog(form => { shown = form; details = form.Controls.OfType<TextBox>().Single().Text; message = form.Controls.OfType<Label>().Single().Text; });

            // The OK button closes the dialog with DialogResult.OK. The text box holds the
            // exception's full text, inner exception included, and the label holds only the outer
            // message.
            Assert.Equal(DialogResult.OK, ExceptionBox.Show(ex));
            Assert.Equal(ex.ToString(), details);
            Assert.Contains("inner", details);
            Assert.Equal(strings.Error, shown.Text);
            Assert.Equal("outer", message);
        }

        [Fact]
        public void StringsAndLocalizedDescriptionsGiveTheKeysText()
        {
            Assert.Equal("Add folder to watch", strings.AddFolderToWatch);
            // The attribute's Description is the resource text for the key it was given.
            Assert.Equal(strings.AddFolderToWatch, new DescriptionAttributeLocalized("AddFolderToWatch").Description);
        }
    }
}
