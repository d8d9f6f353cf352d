using System;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    [Serializable]
    [DataContract]
    public abstract class ErrorContainer
    {
        public const string ERRORTEXT_SEPARATOR = "; ";
        #region data members
        /// <summary>
        /// Errorcode
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Errormessage
        /// </summary>
        [DataMember]
        public string ErrorText { get; set; }
        #endregion
        #region functions
        /// <summary>
        /// Sets the error code and the error message
        /// </summary>
        /// <param name="code">The error code</param>
        /// <param name="errorText">The error message</param>
        public void SetErrorCode(BroadcastErrorCodes code, string errorText)
        {
            int c = Convert.ToInt32(code);
            // Zero or negative codes are ignored. If any bit of the code is already set, its text
            // is not appended again.
            if (c > 0 && (c & this.ErrorCode) == 0)
            {
                this.SetErrorCodes(c, errorText);
            }
        }

        /// <summary>
        /// Sets the error codes and the error messages.
        /// Each part of the error code is listed separately.
        /// Bit mask
        /// </summary>
        /// <param name="errorCodes">The error codes</param>
        /// <param name="errorTexts">The error message</param>
        public void SetErrorCodes(int errorCodes, string errorTexts)
        {
            // Codes are OR-ed in; for example, 1 then 4 gives 5.
            this.ErrorCode = this.ErrorCode | errorCodes;
            if (!string.IsNullOrEmpty(errorTexts))
            {
                string[] s = new string[1];
                s[0] = ERRORTEXT_SEPARATOR;
                // Incoming text is split on the separator, and each part is appended only if the
                // current text does not already contain it. Because this is a substring check,
                // "time" is skipped when "timeout" is already present.
                string[] texts = errorTexts.Split(s, StringSplitOptions.RemoveEmptyEntries);
                foreach (string text in texts)
                {
                    if (!string.IsNullOrEmpty(this.ErrorText) && 
                        !string.IsNullOrEmpty(text) && !this.ErrorText.Contains(text))
                        this.ErrorText = this.ErrorText + ERRORTEXT_SEPARATOR + text;
                    else if (string.IsNullOrEmpty(this.ErrorText))
                        this.ErrorText = text;
                }
            }
        } 
        #endregion
    }
}
