// Stand-in for the WPS document control (AxWEBOFFICELib), which needs the vendor's OCX on Windows:
// Open downloads the document and shows its text.
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace AxWEBOFFICELib
{
    public class AxWebOffice : TextBox
    {
        public AxWebOffice()
        {
            Multiline = true;
            ReadOnly = true;
            ScrollBars = ScrollBars.Both;
        }

        public void Open(string url)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                Text = client.DownloadString(url);
        }
    }
}
