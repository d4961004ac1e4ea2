// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress is not to be had here): a plain
// Windows Forms Button, which already carries every member the forms set (Image, ImageIndex,
// ImageList, DialogResult, Text, Location, Size, TabIndex, Click).
namespace DevExpress.XtraEditors
{
    public class SimpleButton : System.Windows.Forms.Button
    {
    }
}
