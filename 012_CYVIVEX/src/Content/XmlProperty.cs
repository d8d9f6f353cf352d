/*
 * A string property whose format check accepts only null, the empty string or well-formed XML.
 */
namespace CYVIVEX.Content
{
	using System;
    using CYVIVEX.Kernel;

	internal class XmlProperty : Property<String>
	{
		#region protected

		 protected override bool ValueFormatOK(Object value)
         {
             if (value == null)
             {
                 return true;
             }
             else if (value is String)
             {
                 if ((string)value == "")
                 {
                     return true;
                 }
                 else
                 {
                     // check XML-Content
                     Boolean ok = false;
                     // Reads the whole string with XmlTextReader and no resolver, so external
                     // resources are not resolved. Any exception during reading sets ok, which
                     // therefore means malformed; hence the negation on return.
                     System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader((string)value));
                     reader.XmlResolver = null;
                     try
                     {
                         while (reader.Read()) { }
                     }
                     catch (Exception)
                     {
                         ok = true;
                     }
                     finally
                     {
                         reader.Close();
                     }
                     return !ok;
                 }
             }
             else
             {
                 return false;
             }
         }
 

		#endregion

	}
}
