/*
 * Shared helpers: a check for whether RTF markup shows any text, and a fixed earliest date.
 */
using System;
using System.Windows.Forms;

namespace SignedSealedAndDelivered
{
    static class GlobalFuncs
    {
        public static bool IsRTFEmpty(String rtfText)
        {
            using (RichTextBox rtb = new RichTextBox())
            {
                // Loading the markup into a RichTextBox strips the RTF codes, so only visible text
                // is compared.
                rtb.Rtf = rtfText;

                return (rtb.Text == "");
            }
        }

        /// <summary>
        /// Equals DateTime.MinValue, the same as an unset DateTime.
        /// </summary>
        public static DateTime NullDate = new DateTime(1, 1, 1);
    }
}
