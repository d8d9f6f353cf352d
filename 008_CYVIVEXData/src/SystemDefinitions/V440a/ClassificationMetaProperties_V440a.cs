/*
 * Builds three string system properties in the System.Classification namespace, for barcodes, QR
 * codes and RFID tags. Their names and uids are taken from the two classification types. Each
 * property is capped at 255 characters and marked autonomous.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions.V440a
{
	public class ClassificationMetaProperties_V440a
	{
		public const string NAMESPACE = "System.Classification";

		public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
		{
			var retList = new CYVIVEXClassList<MetaProperty>();

            SystemDesignMetaProperty barcodesProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.STRING, ObjectWithIdMarkersClassification.BARCODES_PROPERTY_NAME, NAMESPACE, ObjectWithIdMarkersClassification.BARCODES_PROPERTY_UID, false, 0);
            barcodesProperty.SetStringLen(255);
			barcodesProperty.Description = "Barcodes (multiple)";
			barcodesProperty.Autonomous = true;

            SystemDesignMetaProperty qrCodesProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.STRING, ObjectWithIdMarkersClassification.QRCODES_PROPERTY_NAME, NAMESPACE, ObjectWithIdMarkersClassification.QRCODES_PROPERTY_UID, false, 0);
            qrCodesProperty.SetStringLen(255);
			qrCodesProperty.Description = "QR - Codes (multiple)";
			qrCodesProperty.Autonomous = true;

            SystemDesignMetaProperty rFIDTagsProperty = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment,
                PropertyTypes.STRING, ObjectWithRFIDTagsClassification.RFIDTAGS_PROPERTY_NAME, NAMESPACE, ObjectWithRFIDTagsClassification.RFIDTAGS_PROPERTY_UID, false, 0);
            rFIDTagsProperty.SetStringLen(255);
			rFIDTagsProperty.Description = "RFID Tags (multiple)";
			rFIDTagsProperty.Autonomous = true;

			// The list is returned in the order barcodes, QR codes, RFID tags. It is new on every
			// call, so callers may change it freely.
			retList.Add(barcodesProperty);
			retList.Add(qrCodesProperty);
			retList.Add(rFIDTagsProperty);

			return retList;
		}
	}
}
