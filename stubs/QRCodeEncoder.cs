// Replacement for ThoughtWorks.QRCode, which NuGet does not serve: only the members EtCell.GetImg uses,
// handing the encoding on to QRCoder.
using System;
using System.Drawing;
using System.Text;
using QRCoder;
using QRCoder.Exceptions;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { BYTE }
        public enum ERROR_CORRECTION { M }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }
        public int QRCodeScale { get; set; }
        /// <summary>0 takes the smallest version that holds the data.</summary>
        public int QRCodeVersion { get; set; }
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        /// <summary>Throws IndexOutOfRangeException when the data does not fit the version.</summary>
        public Bitmap Encode(string content, Encoding encoding)
        {
            QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), QRCodeErrorCorrect.ToString());
            try
            {
                using (QRCodeGenerator generator = new QRCodeGenerator())
                using (QRCodeData data = generator.CreateQrCode(content, level, encoding is UTF8Encoding, requestedVersion: QRCodeVersion == 0 ? -1 : QRCodeVersion))
                using (QRCoder.QRCode code = new QRCoder.QRCode(data))
                    return code.GetGraphic(QRCodeScale);
            }
            catch (DataTooLongException e)
            {
                throw new IndexOutOfRangeException(e.Message, e);
            }
        }
    }
}
