using System;

namespace DVDSwarm.Dvd
{
    /// <summary>
    /// The attributes of one subpicture stream of a title set, decoded from its 6-byte entry in
    /// the title set's IFO.
    /// </summary>
    public sealed class Subpicture
    {
        private static readonly string[] CodeExtensionNames =
        {
            "Unspecified", "Normal", "Large", "Children", "???", "Normal Captions", "Large Captions",
            "Children's Captions", "???", "Forced", "???", "???", "???", "Director's Comments",
            "Large Director's Comments", "Director's Comments for Children"
        };

        private string _codeExtension = "Unspecified";
        private int _id = 0;
        private string _language = "Unspecified";

        public Subpicture(int id, byte[] attributes)
        {
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (attributes.Length != 6)
            {
                throw new ArgumentException("attributes length must be six bytes.");
            }

            _id = id;

            // Byte 0 bits 1-0 are the language type (1 = a language code follows in bytes 2-3);
            // byte 5 is the code extension.
            if ((attributes[0] & 3) == 1)
            {
                _language = Utility.ConvertLanguageCodeToName(attributes[2], attributes[3]);
            }

            if (attributes[5] < CodeExtensionNames.Length)
            {
                _codeExtension = CodeExtensionNames[attributes[5]];
            }
        }

        public string CodeExtension
        {
            get { return _codeExtension; }
        }

        public int Id
        {
            get { return _id; }
        }

        public string Language
        {
            get { return _language; }
        }
    }
}
