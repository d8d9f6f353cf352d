/*
 * Maps well-known system keys to fixed GUIDs, so a system object gets the same UID on every call
 * and every run. There are two overloads of GetSystemUID, one keyed by SystemObjects and one by
 * SystemStrings. Each is a switch of literal Guid.Parse calls with Guid.Empty as the fallback. The
 * selective-list initializers call the SystemObjects overload when they set list UIDs, while some
 * UIDs, such as FILETYPES in SelectiveListInitializer_V400, are defined elsewhere.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Holds no state: every result is rebuilt from its string literal on each call, so callers can
    /// call it freely and compare results by value.
    /// </summary>
    internal static class SystemUIDProvider
    {
        /// <summary>
        /// Returns the UID for a SystemObjects key by matching it against the cases below. For
        /// example, GetSystemUID(SystemObjects.LockStatus) parses and returns
        /// 3DDB1FB7-6B98-4E74-8F79-F1069EEF5891, the UID SelectiveListInitializer_V262 gives the
        /// LockStatus list.
        /// </summary>
        public static Guid GetSystemUID(SystemObjects key)
        {
            // Guid.Parse accepts hex digits in upper or lower case, so lower-case literals such as
            // UserBehaviour and PropertyCategory give ordinary Guid values, and equal digits
            // compare equal whatever their letter case.
            switch (key)
            {
                case SystemObjects.ContextType:
                    // Each returned value identifies one system object. Changing a literal gives
                    // that object a new UID, and a UID saved earlier under the old literal no
                    // longer equals what this method returns.
                    return Guid.Parse("869BE045-8445-4A71-A0AF-1A057EC36E4F");
                case SystemObjects.RelationType:
                    return Guid.Parse("423CE533-EF44-4430-9F39-62583999A1DD");
                case SystemObjects.RelationCardinality:
                    return Guid.Parse("2BC4804F-356D-4BFE-A274-08F1C7CB1D4A");
                case SystemObjects.Collation:
                    return Guid.Parse("8518C791-88F0-4296-86C4-5DA78A2378C5");
                case SystemObjects.UserBehaviour:
                    return Guid.Parse("aa40e854-0770-41cc-9bc9-7ff10582e2e6");
                case SystemObjects.EncryptionMode:
                    return Guid.Parse("30C043BA-FBF3-4B23-AAB2-F1345472314D");
                case SystemObjects.Boolean:
                    return Guid.Parse("5F3D9899-8054-452E-BB02-9821DFD7F6F9");
                case SystemObjects.ContentGroup:
                    return Guid.Parse("79822835-3C2A-4303-B48A-946CE637FB01");
                case SystemObjects.DeleteableContent:
                    return Guid.Parse("69B5869C-309E-4112-877B-0ED1E74B34A0");
                case SystemObjects.ExtendableContent:
                    return Guid.Parse("E394EFDF-0178-4364-BBEB-1353394E709E");
                case SystemObjects.GeoCoordinates:
                    return Guid.Parse("E9707A40-E37D-4412-BDA7-96EB5833EF41");

                case SystemObjects.DeviceToken:
                    return Guid.Parse("F2B6AA8F-6DFE-491B-AB69-DAB7C5100AF2");
                case SystemObjects.OperatingTypes:
                    return Guid.Parse("F3CE42A2-27EE-4050-84BB-8B957C467C04");
                case SystemObjects.PasswordEncryption:
                    return Guid.Parse("E94DAC03-3ADF-4540-9B91-01D747EC3D9D");
                case SystemObjects.DisplayObject_ServiceMetaClass:
                    return Guid.Parse("C5EDAD7E-C90F-43E1-A6E0-2D39261A79E3");
                case SystemObjects.SyncStatus:
                    return Guid.Parse("8A9459B8-4EDE-4180-86F2-5A70BF9F7469");
                case SystemObjects.PreferencesKeyValuePair_ServiceMetaClass:
                    return Guid.Parse("9A3816B4-3C5A-4894-BBF7-465449833E83");
                case SystemObjects.Schedule_ServiceMetaClass:
                    return Guid.Parse("5530D3A9-17CF-4B3D-A14E-261DC0BB3924");
                case SystemObjects.PreferencesStatus:

                    return Guid.Parse("586A62CA-13A9-4165-9BA9-11B5D4462627");
                case SystemObjects.ApproveStatus:
                    return Guid.Parse("0FC348C4-4624-4B31-9F93-838270C56118");
                case SystemObjects.NavigationType:
                    return Guid.Parse("A56D3A1B-9BFB-47E4-B436-1311F79CD7F8");
                case SystemObjects.ItemType:
                    return Guid.Parse("3A6A9BE4-0665-465E-83BF-DFA9BEDC8B62");
                case SystemObjects.FolderTypes:

                    return Guid.Parse("5EDBB048-F611-4E5A-BA9A-D6748FB17EE7");
                case SystemObjects.CyvivexPropertyTree:
                    return Guid.Parse("A049F0FA-682F-4832-825C-50BFB15732EE");
                case SystemObjects.PersistencyItem:

                    return Guid.Parse("CE338566-9688-47BC-83AF-FBC7AE155119");
                case SystemObjects.RelationDir:
                    return Guid.Parse("0FBAD050-430E-4DE5-8449-D4762F42AB2B");
                case SystemObjects.Timezones:
                    return Guid.Parse("237D3029-6954-4879-ACF4-2528BC2BEAB0");
                case SystemObjects.Culture:
                    return Guid.Parse("5D8785DA-3E1C-407C-B783-56245EC781ED");
                // LockStatus and OSTypes are read by SelectiveListInitializer_V262 for its two
                // lists.
                case SystemObjects.LockStatus:
                    return Guid.Parse("3DDB1FB7-6B98-4E74-8F79-F1069EEF5891");
                case SystemObjects.OSTypes:
                    return Guid.Parse("5B527DF5-50A5-4C5B-81AD-ED120CAEB61E");
                // Read by SelectiveListInitializer_V360 for the list built from
                // OfflineSyncConfiguration.
                case SystemObjects.OfflineConfigurationState:
                    return Guid.Parse("AC1B924D-E82D-4D09-AA66-5B244ED30B50");
                // PropertyCategory and WorkflowCategory are read by SelectiveListInitializer_V400.
                case SystemObjects.PropertyCategory:
                    return Guid.Parse("6b160dd5-7e14-40ee-a16b-3fcc087ed518");
                case SystemObjects.WorkflowCategory:
                    return Guid.Parse("bc3a8563-7dae-407e-bac1-ec5451d10752");
                // SystemEventLevel and LoginEventStatus hold the same literals that
                // SelectiveListInitializer_V361 passes to SetUID directly, so the two places must
                // be changed together.
                case SystemObjects.SystemEventLevel:
                    return Guid.Parse("4707E2C4-5C1E-4D44-A4F4-1476203FDDE4");
                case SystemObjects.LoginEventStatus:
                    return Guid.Parse("C395DFB7-FF43-4F3A-AA37-2F79F66CAEF0");
                // Read by SelectiveListInitializer_V440 for the ScanMarkerType list.
                case SystemObjects.ScanMarkerType:
                    return Guid.Parse("BFE8C88A-CF95-4A13-BE93-B6DBB85F57E1");


                // Any SystemObjects key with no case gets Guid.Empty, and an initializer would
                // then pass that to SetUID, so a new system list needs its case added here first.
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Same lookup for SystemStrings keys. SystemStrings is a separate enum, so the compiler
        /// picks the overload by the argument's type.
        /// </summary>
        public static Guid GetSystemUID(SystemStrings key)
        {
            switch (key)
            {
                case SystemStrings.LogonUser:
                    return Guid.Parse("54CC3EA8-F8ED-4AB8-80FF-336A20D1151A");
                case SystemStrings.AuditUser:
                    return Guid.Parse("5CD58064-C904-4E61-8F71-3FE1F379EBE2");
                case SystemStrings.FileDate:
                    return Guid.Parse("56BF75D4-8D72-4824-B2D2-7E3101BC6093");
                case SystemStrings.FileTime:
                    return Guid.Parse("D00C220D-2F66-47B3-9B25-FE735D1A5557");
                case SystemStrings.FileSize:
                    return Guid.Parse("2427295D-2C5B-42A2-937C-277EA25CEEBA");
                case SystemStrings.PersistencyType:
                    return Guid.Parse("B490820F-1E7C-4E6D-AD34-8221EABDC587");
                case SystemStrings.DisplayName:
                    return Guid.Parse("608E2558-8F30-4B36-B7A2-6AF77B4D0938");
                case SystemStrings.Component:
                    return Guid.Parse("E416E55D-D790-46E2-B7DA-932A61A21941");

                case SystemStrings.ProcessId:
                    return Guid.Parse("652F24EA-1D5F-4028-B568-B23ED8DA4FC2");
                case SystemStrings.Email:
                    return Guid.Parse("A4D15E32-447F-4602-B098-CDA1E2E610B0");
                case SystemStrings.Layout_Extension:
                    return Guid.Parse("449F589B-A6F2-4B48-9876-369970EC4A20");
                case SystemStrings.Firstname:
                    return Guid.Parse("022FAA69-87E5-4254-95D0-B3F872CCF8BC");
                case SystemStrings.Paper:
                    return Guid.Parse("C73FC7E9-4A10-4F95-BCF4-157EE5B16B39");
                case SystemStrings.Port:
                    return Guid.Parse("31054DB9-E6F4-42C6-86B4-A47EFC0C35EE");
                case SystemStrings.Printer:
                    return Guid.Parse("203E0895-9DD7-4B0E-AEEC-5A293365AFC2");
                case SystemStrings.State:
                    return Guid.Parse("28DF61A0-6654-4965-B0AA-9DE2293756C8");


                case SystemStrings.Password:
                    return Guid.Parse("C5FDCA64-2329-4EC2-B53A-70673B3C262F");
                case SystemStrings.Copies:
                    return Guid.Parse("3B9153DA-24AA-4A73-9A80-B80D5DE826DC");
                // Both enums have a DeviceToken member, yet the overloads give different UIDs.
                // GetSystemUID(SystemStrings.DeviceToken) returns
                // 2D8EC30F-3EAF-4850-A13E-A09591916BDE, while the SystemObjects overload returns
                // F2B6AA8F-6DFE-491B-AB69-DAB7C5100AF2, so the enum type of the argument decides
                // the result.
                case SystemStrings.DeviceToken:
                    return Guid.Parse("2D8EC30F-3EAF-4850-A13E-A09591916BDE");
                case SystemStrings.DisplayObject_DisplayName:
                    return Guid.Parse("CD53A15E-641E-4379-A311-C853F8B2104E");
                case SystemStrings.DisplayObject_SortOrder:
                    return Guid.Parse("5B2F7039-1FF0-47AA-94C4-B2ABC96F8DFD");
                case SystemStrings.PreferencesKeyValuePair_Key:
                    return Guid.Parse("54353360-E2D7-4FE8-A704-301FA24C746C");
                case SystemStrings.DisplayObject_OperatingSystem:
                    return Guid.Parse("76D92825-EE1B-4449-BBE0-976B7F43CDC5");
                case SystemStrings.Lastname:
                    return Guid.Parse("53DEF1C9-20B8-4739-9CEA-0FAEC622E86E");

                case SystemStrings.Sleep:
                    return Guid.Parse("4C1FCA38-BDDF-4CC1-86B8-737A9FF5198E");
                case SystemStrings.Owner:
                    return Guid.Parse("1BA1AC98-ABA1-4F91-A359-50A408D976BA");
                case SystemStrings.ScheduleTime:
                    return Guid.Parse("7DBD3053-2E6D-409B-B8FA-0B9962B96003");


                case SystemStrings.SharingHost:
                    return Guid.Parse("779DBF44-370B-45E5-946C-D9FD637EB9AC");
                case SystemStrings.SsoUser:
                    return Guid.Parse("AFF851D1-6998-4160-B6D6-44F503218E9B");
                case SystemStrings.SsoProvider:
                    return Guid.Parse("4A22CEF0-6DFC-42CD-84CC-0134482686D4");
                case SystemStrings.SharingEngineCredential:
                    return Guid.Parse("CC18DA9C-E1F9-47B5-A803-DB4969A5739A");
                case SystemStrings.SharingEngineMailServerPW:
                    return Guid.Parse("31B25BE8-9AFA-4AB6-B812-6E37A0740CCF");
                case SystemStrings.SharingH63Credential:
                    return Guid.Parse("3204CFC1-9041-4731-A0D7-FA4F70D41725");


                case SystemStrings.GeoLocation_X:
                    return Guid.Parse("73708145-62FC-4520-8C24-6E7F71036413");
                case SystemStrings.GeoLocation_Y:
                    return Guid.Parse("7AE56A31-6556-44B3-A026-B7F7B9D00199");
                case SystemStrings.GeoLocation_Z:
                    return Guid.Parse("76A15013-6DA7-4808-89F4-4F1F3FB26A9E");
                case SystemStrings.GeoLocation_Accuracy:
                    return Guid.Parse("86F062A1-28A1-410A-83E8-3A06AE0BCC85");
                case SystemStrings.UserBehavior_TFA_Expires:
                    return Guid.Parse("FB7A9146-DF21-41E3-B2CB-3B7363B9D012");
                case SystemStrings.Version:
                    return Guid.Parse("4F7BD1E1-17A1-4508-9FEC-F3C6A4E9C04A");
                case SystemStrings.Audit_UID:
                    return Guid.Parse("48057ACA-9974-44BA-9991-DD6632CF5AFC");
                case SystemStrings.Audit_ClassName:
                    return Guid.Parse("A3ACF1FA-CDC3-433A-9560-43D299EB4373");
                case SystemStrings.Audit_Version:
                    return Guid.Parse("9FD20463-CF4A-4B91-9DB2-3FAF4F453768");
                case SystemStrings.Milestone:
                    return Guid.Parse("7FAA2064-8B6F-40F8-A297-9311AA46FBC4");




                // Unmatched SystemStrings keys also return Guid.Empty rather than throwing, so a
                // missing case only shows where the result is used.
                default:
                    return Guid.Empty;

            }
        }


    }
}
