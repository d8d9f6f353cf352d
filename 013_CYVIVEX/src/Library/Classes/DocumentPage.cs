/*
 * Holds one page of a document as its page number and its image bytes, with plain get and set
 * access.
 */
namespace CYVIVEX.Library.Classes
{
    public class DocumentPage
    {
        private uint mPageNumber;
        private byte[] mImage;

        public byte[] PageImage
        {
            get { return mImage; }
            set { mImage = value; }
        }

        public uint PageNumber
        {
            get { return mPageNumber; }
            set { mPageNumber = value; }
        }
    }
}
