using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class ReaderTests
    {
        [Fact]
        public void WindowOpensWithIconLabelsAndButtons()
        {
            using (var form = new SerialNumberReader.SerialNumberReader())
            {
                form.Show();
                Assert.NotNull(form.Icon);
                Assert.False(string.IsNullOrEmpty(form.Text));
                Assert.Equal(5, form.Controls.OfType<Label>().Count(l => l.Text.Length > 0));
                Assert.Equal(2, form.Controls.OfType<Button>().Count(b => b.Enabled && b.Text.Length > 0));
                Assert.Equal("", form.Controls.OfType<TextBox>().Single().Text);
            }
        }
    }
}
