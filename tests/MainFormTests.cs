/*
 * Tests drive MainForm by passing command strings straight to ProcessData, or in one case by
 * sending one as a UDP datagram. Each test then reads the form's list views and text box back as
 * strings and compares them. xUnit builds a new instance for each test, so each test starts with
 * an empty form that Dispose releases afterwards.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using CustomerScreen;
using Xunit;

namespace Tests {
    public class MainFormTests : IDisposable {
        private readonly MainForm _form = new MainForm();

        public void Dispose() {
            _form.Dispose();
        }

        /// <summary>
        /// A command is the ComType value as its first character, followed by the fields joined
        /// with the ASCII unit separator (U+001F); with no fields it is just that character.
        /// </summary>
        private static string Command(ComType type, params string[] sFields) {
            return (char)type + string.Join("\u001f", sFields);
        }

        /// <summary>
        /// Each row becomes "Name:sub0,sub1,sub2", so "A:1,Pizza,8.00" means row key A, quantity 1,
        /// description Pizza, price 8.00.
        /// </summary>
        private string[] Rows() {
            return _form._items.Items.Cast<ListViewItem>().Select(i => i.Name + ":" + i.SubItems[0].Text + "," + i.SubItems[1].Text + "," + i.SubItems[2].Text).ToArray();
        }

        /// <summary>
        /// Fields 5 and 6 are the row key and the key of the row it belongs under. Cheese and Ham
        /// point at A and are added after Cola, so placement depends on that reference, not on
        /// arrival order.
        /// </summary>
        private void AddItems() {
            _form.ProcessData(Command(ComType.ItemsAdd, "", "1", "Pizza", "8.00", "A", ""));
            _form.ProcessData(Command(ComType.ItemsAdd, "", "2", "Cola", "6.00", "B", ""));
            _form.ProcessData(Command(ComType.ItemsAdd, "", "1", "Cheese", "1.00", "C", "A"));
            _form.ProcessData(Command(ComType.ItemsAdd, "", "1", "Ham", "1.50", "D", "A"));
        }

        [Fact]
        public void ItemsAddPlacesRowsUnderTheirReference() {
            AddItems();
            Assert.Equal(new[] { "A:1,Pizza,8.00", "C:1,Cheese,1.00", "D:1,Ham,1.50", "B:2,Cola,6.00" }, Rows());
        }

        [Fact]
        public void ItemsEditChangesTheRow() {
            AddItems();
            _form.ProcessData(Command(ComType.ItemsEdit, "", "B", "3", "Cola Zero", "9.00"));
            Assert.Equal("B:3,Cola Zero,9.00", Rows()[3]);
        }

        [Fact]
        public void ItemsDelRemovesTheRow() {
            AddItems();
            _form.ProcessData(Command(ComType.ItemsDel, "", "C"));
            Assert.Equal(new[] { "A", "D", "B" }, Rows().Select(s => s.Substring(0, 1)));
        }

        [Fact]
        public void UnknownCommandOrUnlistedIdChangesNothing() {
            AddItems();
            string[] sBefore = Rows();
            // Neither a type value of 9 nor an edit or delete of key X, which was never added, may
            // alter any row.
            _form.ProcessData(Command((ComType)9, "", "A"));
            _form.ProcessData(Command(ComType.ItemsEdit, "", "X", "5", "Wine", "20.00"));
            _form.ProcessData(Command(ComType.ItemsDel, "", "X"));
            Assert.Equal(sBefore, Rows());
        }

        [Fact]
        public void TextSetsContentFontAndColours() {
            // The test expects "[_NEWLINE_]" to become Environment.NewLine and the style field
            // "0010" to give Underline.
            _form.ProcessData(Command(ComType.Text, "Hello[_NEWLINE_]World", "", "20.5", "#FF0000", "0010", "Navy"));
            Assert.Equal("Hello" + Environment.NewLine + "World", _form._text.Text);
            Assert.Equal(20.5f, _form._text.Font.Size);
            Assert.Equal(FontStyle.Underline, _form._text.Font.Style);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), _form._text.ForeColor.ToArgb());
            Assert.Equal(Color.Navy.ToArgb(), _form._text.BackColor.ToArgb());

            // An unparsable size or colour and an empty style field leave the earlier values in
            // place rather than resetting them.
            _form.ProcessData(Command(ComType.Text, "Bye", "", "big", "not a colour", "", ""));
            Assert.Equal(20.5f, _form._text.Font.Size);
            Assert.Equal(FontStyle.Underline, _form._text.Font.Style);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), _form._text.ForeColor.ToArgb());
        }

        [Fact]
        public void SummaryAddAddsOrUpdatesByDescription() {
            _form.ProcessData(Command(ComType.SummaryAdd, "", "Total", "10.00"));
            _form.ProcessData(Command(ComType.SummaryAdd, "", "Tip", "1.00"));
            // A repeated description updates its existing row in place, so Total keeps its first
            // position.
            _form.ProcessData(Command(ComType.SummaryAdd, "", "Total", "12.00"));
            Assert.Equal(new[] { "Total 12.00", "Tip 1.00" }, _form._summary.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));
        }

        [Fact]
        public void DatagramOnTheSettingsPortShowsARow() {
            _form.Show();
            using (UdpClient client = new UdpClient()) {
                // "Caffè" checks that the received bytes are decoded as UTF-8.
                byte[] bData = Encoding.UTF8.GetBytes(Command(ComType.ItemsAdd, "", "1", "Caffè", "1.20", "A", ""));
                client.Send(bData, bData.Length, "127.0.0.1", AppCore.SettingsFile.GetValue("LocalPort", 0));
            }
            // The loop pumps messages until a row appears. It gives up after five seconds, so a
            // lost datagram fails the assertion instead of hanging the test.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (_form._items.Items.Count == 0 && DateTime.Now < end) {
                Application.DoEvents();
            }
            _form.Close();
            Assert.Equal(new[] { "A:1,Caffè,1.20" }, Rows());
        }
    }
}
