/*
 * Holds fixed identifiers for the system definition classes: a version number, GUIDs for system
 * rules, relations, reference types, queries, languages and default objects, and one template
 * namespace string. Every member is a public static readonly field set once by the type
 * initializer, so each value stays the same for the whole process. SystemDefinitions_V430a derives
 * from this class and reads QRY_IDMARKERSCANQUERY_GUID through inheritance when it builds the ID
 * marker scan query.
 */
using System;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        public static readonly Version VERSION = new Version(4, 0, 0, 10);

        /// <summary>
        /// Guid.Parse throws FormatException for a malformed string. Because this runs in a static
        /// initializer, such a failure would surface as a TypeInitializationException on first use
        /// of the class and leave every field unusable.
        /// </summary>
        public static readonly Guid SYSRULE_LOGIN_GUID = Guid.Parse("e645d896-dd56-439b-b505-c524297a129f");

        /// <summary>
        /// SYSREL_A2CT_GUID below is parsed from the same string, so both fields compare equal and
        /// a lookup keyed by either one matches the other.
        /// </summary>
        public static readonly Guid SYSREL_CONTEXT_GUID = Guid.Parse("714f5724-05ed-4feb-92a1-7979d000ccb9");
        public static readonly Guid SYSREL_PRESET_USERGROUP_GUID = Guid.Parse("aed74ef1-6d13-470b-adc5-cea23fe3286e");

        public static readonly Guid REF_TARGETTYPE_LEFT_GUID = Guid.Parse("f9047647-665c-418e-8ee5-e6ff875dd26f");
        public static readonly Guid REF_TARGETTYPE_RIGHT_GUID = Guid.Parse("3c425fa5-b833-4d88-84eb-4302a7381dc2");

        public static readonly Guid REF_RULE_GUID = Guid.Parse("775fdb8e-89a9-42e5-95f1-be29557c7333");

        public static readonly Guid REF_REFERENCE_LOCATION_GUID = Guid.Parse("95a48e84-b285-43fd-9fba-e70e7904428f");

        /// <summary>
        /// Hex digits in a GUID string are read without regard to case, so this upper-case literal
        /// parses the same way as the lower-case ones around it. Guids compare by their 128-bit
        /// value, never by the text.
        /// </summary>
        public static readonly Guid REF_UID_SYSREF_CONTEXT = Guid.Parse("A2897857-ABBF-4942-8CED-23F014DAFCB7");
        public static readonly Guid REF_UID_SYSREF_VIEW = Guid.Parse("dbbef47d-c0c6-4c41-a0e7-b748172edf59");
        public static readonly Guid REF_UID_SYSREF_LOGIN = Guid.Parse("aedc76e1-213d-469e-8b04-2d1ccfe985ea");
        public static readonly Guid REF_UID_SYSREF_PRESET_USERGROUP = Guid.Parse("27bbd79a-f8e3-425f-9109-6975bdaadf54");
        public static readonly Guid REF_UID_REF_LDAP_GROUP = Guid.Parse("5d26e60d-c6d7-44a0-976e-93ca3586ef7a");
        public static readonly Guid REF_UID_REF_LDAP_SERVICE = Guid.Parse("342c349b-8ad9-48a9-bd6e-d38f596927c0");

        public static readonly Guid REF_UID_SYSREF_PRESET = Guid.Parse("17705a48-4f92-4555-816a-89972549b594");
        public static readonly Guid REF_UID_SYSREF_INSTANCE_REPLICATION = Guid.Parse("a79fb997-f500-4c11-8401-04948787f796");
        public static readonly Guid REF_UID_SYSREF_REFERENCE = Guid.Parse("7b4879d0-bad1-4b8d-8125-ff0c546f3a19");
        public static readonly Guid REF_UID_SYSREF_UBIKSESSION = Guid.Parse("5c2690ed-3eef-4da8-b119-0513cab63d4b");
        public static readonly Guid REF_UID_SYSREF_VERSION = Guid.Parse("82fa80f5-52f9-41b3-a7dd-1e30b1809e47");
        public static readonly Guid REF_UID_SYSREF_SIBASE = Guid.Parse("9e7baba1-e900-4b99-8140-0bc00522bb5d");
        public static readonly Guid REF_UID_SYS_REF_ROOTPROPERTY = Guid.Parse("6cc0d72d-b48b-4113-85ed-536f553e59f9");
        public static readonly Guid REF_UID_SYSREF_QUERY = Guid.Parse("04b0dbe3-4676-4766-81a8-b2d240c17735");
        public static readonly Guid REF_UID_SYSREF_NAMECONFIG = Guid.Parse("7bc541cb-7419-446b-8d79-8dfa3a7996ef");
        public static readonly Guid REF_UID_SYSREF_CONSUMER = Guid.Parse("98bfed52-595b-4d01-ba76-aabc49d2ee6e");
        public static readonly Guid REF_UID_SYSREF_VALUEVALIDATION = Guid.Parse("9e5d1421-19ff-4f4a-9458-5f7b2747773d");
        public static readonly Guid REF_UID_SYSREF_USER_GROUP = Guid.Parse("e1213313-7996-4fc8-9d73-d117d7205f31");
        public static readonly Guid REF_UID_SYSREF_UNITITEM = Guid.Parse("77bbe8c2-eec3-40b5-ac5d-a1d96612dc27");
        public static readonly Guid REF_UID_SYSREF_TENANT = Guid.Parse("ec64a74f-8615-4535-97e7-f50bdfa0b17a");
        public static readonly Guid REF_UID_SYSREF_SELECTIVELIST = Guid.Parse("1398fde1-d344-4149-bcd0-5436927d0877");
        public static readonly Guid REF_UID_SYSREF_SATELLITE = Guid.Parse("dbeba877-9369-41ab-b8b3-f49b9135b6ac");
        public static readonly Guid REF_UID_SYSREF_RELATIONDATA = Guid.Parse("14fcaa82-79af-4b79-8310-4cf9963ec004");
        public static readonly Guid REF_UID_SYSREF_RELATION = Guid.Parse("71cc0c18-b350-4e76-bd5c-42052cb9f0d6");
        public static readonly Guid REF_UID_SYSREF_PROXYROOT = Guid.Parse("d92f6f3a-e0a7-4657-8ae0-0d67b75bbefb");
        public static readonly Guid REF_UID_SYSREF_METAPROPERTY = Guid.Parse("09325496-1bf8-4001-b459-7a12f2750e18");
        public static readonly Guid REF_UID_SYSREF_METACLASS = Guid.Parse("d39fe541-56bd-4794-93d9-f41b5cf03388");
        /// <summary>
        /// new Guid(string) accepts the same formats as Guid.Parse and also throws FormatException
        /// on bad input, so mixing the two forms in this list does not change the resulting values.
        /// </summary>
        public static readonly Guid REF_UID_SERVICE_LOGIN = new Guid("A7E46435-D675-45C4-BB3E-4D23EEE1F793");

        public static readonly Guid REF_UID_REF_QUERY_SCOPE = new Guid("d6832b0e-fffb-43fc-b0d7-47a7b28916b3");
        public static readonly Guid REF_UID_REF_OPC_SERVER = new Guid("bca44e97-401a-4cea-9481-a2150f374f98");
        public static readonly Guid REF_UID_SYSREF_DISPLAYDATAMETACLASS = new Guid("14e6475e-5549-4421-ac53-f463ea9d91b5");
        public static readonly Guid REF_UID_SYSREF_MODULE = new Guid("3f0cfc07-762e-48ec-b19c-442c7e410f20");
        public static readonly Guid REF_UID_SYSREF_LIVEVALUE_DATAPOINT = new Guid("600cad22-30e0-4e17-962e-3fff1b6c63ed");

		/// <summary>
		/// The language identifiers are GUID values only; this class attaches no culture name or
		/// code to them.
		/// </summary>
		public static readonly Guid LANGUAGE_ID_DE = Guid.Parse("d200c62c-1ab7-4690-b84a-3d393ba564e7");
		public static readonly Guid LANGUAGE_ID_EN = Guid.Parse("7c81ff74-0f5c-4af0-a336-5066b0c1141e");
		public static readonly Guid LANGUAGE_ID_PT = Guid.Parse("6f694098-fee0-48e6-be05-6285a1e6a6b4");

		/// <summary>
		/// Namespace text for template objects. SystemDefinitions_V430a and SystemDefinitions_V470a
		/// set their query namespaces to the separate literal "Templates", not to this value.
		/// </summary>
		public static readonly string TEMPLATE_NAMESPACE = "CUSTOM.TEMPLATE";
		/// <summary>
		/// The default view, app and context identifiers are fixed values, so every system set up
		/// from these definitions gets the same GUIDs for its defaults.
		/// </summary>
		public static readonly Guid DEFAULT_VIEW_UID = Guid.Parse("9ac3243a-b5a9-4146-8bc8-b4deb908dfd5");
		public static readonly Guid DEFAULT_APP_UID = Guid.Parse("1417ccf2-2dc9-4049-9447-5b557f06d1be");
		public static readonly Guid DEFAULT_CONTEXT_UID = Guid.Parse("7538665d-3f73-4bd3-afb9-e81067f05333");

		public static readonly Guid RELEASE_INFO_ID = Guid.Parse("7f5b94a0-d728-47c4-a899-6dca110f969d");

		/// <summary>
		/// Relation identifiers. SYSREL_MC2ACTION_GUID, added later, is declared in
		/// SystemDefinitions_V460a rather than in this list.
		/// </summary>
		public static readonly Guid SYSREL_MC2MP_GUID = Guid.Parse("eb1fa7ff-a302-4a33-a7f8-f70ad9c17a40");
		public static readonly Guid SYSREL_RU2RI_GUID = Guid.Parse("2cda234a-08a9-463d-8f7f-54776fdb91fb");
		public static readonly Guid SYSREL_MC2RU_GUID = Guid.Parse("3eb1e71e-730c-4023-8da6-4671aa9b81c8");
		public static readonly Guid SYSREL_MC2WF_GUID = Guid.Parse("2e79ff0e-f5fc-4056-8ea1-76263a521008");
		public static readonly Guid SYSREL_UI2WF_GUID = Guid.Parse("ccbaf680-4115-4f81-bf8f-00e22062cfef");
		public static readonly Guid SYSREL_UI2PARAM_GUID = Guid.Parse("daad0630-d8ba-4d4d-8577-be47fd3e83e5");
		public static readonly Guid SYSREL_GR2LOGIN_GUID = Guid.Parse("85351b4e-d45d-4eb3-a06d-e09bf7c3f838");
		public static readonly Guid SYSREL_QY2QI_GUID = Guid.Parse("ae5c6c6a-f932-49b6-b527-55abce299371");
		public static readonly Guid SYSREL_SL2SI_GUID = Guid.Parse("dd7baf9a-d8f1-42ac-bc04-4255113706a4");
		public static readonly Guid SYSREL_MC2CL_GUID = Guid.Parse("335d7251-0532-457a-a8a7-54a4eba6fe00");
		public static readonly Guid SYSREL_TM2MB_GUID = Guid.Parse("99670126-a6ea-444e-aad4-7673eaeb6bb6");
		public static readonly Guid SYSREL_REP2RELREP_GUID = Guid.Parse("39ee198f-ef85-4dd3-9c6e-6ff6dd8c53af");
		public static readonly Guid SYSREL_REP2REFREP_GUID = Guid.Parse("e0c86506-ed5e-4521-a5aa-12bae0e549be");
		public static readonly Guid SYSREL_REP2PROPREP_GUID = Guid.Parse("5d18a346-98eb-417a-b6c0-1c5b0f606ef7");
		public static readonly Guid SYSREL_BC2DOC_GUID = Guid.Parse("7d6a651a-14bd-42ea-b953-110c7e54df24");
		public static readonly Guid SYSREL_V2VI_GUID = Guid.Parse("579e6d0f-8041-421c-9628-7bf85f801a88");
		public static readonly Guid SYSREL_V2RQ_GUID = Guid.Parse("479ac2e4-4c41-4f14-8934-a4820ac348b3");
		public static readonly Guid SYSREL_V2R_GUID = Guid.Parse("e6dc1b2a-7179-4a0d-a992-dfa6c1c04341");
		public static readonly Guid SYSREL_CT2IF_GUID = Guid.Parse("1f9386f2-fc6f-469d-bd82-aeb353d59e14");
		public static readonly Guid SYSREL_CT2IFQ_GUID = Guid.Parse("09e93275-15fb-46f3-9302-60d2d21ffaa3");
		public static readonly Guid SYSREL_A2CT_GUID = Guid.Parse("714f5724-05ed-4feb-92a1-7979d000ccb9");
		public static readonly Guid SYSREL_SC2MP_GUID = Guid.Parse("05ca75e9-7e0d-405e-a8ff-9bd365a8c883");
		public static readonly Guid SYSREL_SC2CL_GUID = Guid.Parse("69511d1d-adb7-4c3a-93e9-32d62786e55c");
		public static readonly Guid SYSREL_CT2SC_GUID = Guid.Parse("c0f32bc7-a22c-4522-a9bd-4cef7e3a2452");
		public static readonly Guid SYSREL_IE2PX_GUID = Guid.Parse("02416ee0-6beb-4216-a6bc-430ca0f7ca3a");
		public static readonly Guid SYSREL_IA2MPX_GUID = Guid.Parse("b5eee9cf-2839-41e6-8ffa-cbf3d2dd43a0");
		public static readonly Guid SYSREL_MPX2MPP_GUID = Guid.Parse("2c768c01-09df-44d0-b534-099103f175b3");
		public static readonly Guid SYSREL_MP2CL_GUID = Guid.Parse("60a83210-8c74-4aac-b211-b05825326595");

		/// <summary>
		/// SystemDefinitions_V430a looks up QRY_IDMARKERSCANQUERY_GUID under both the RFID tag scan
		/// query class and the ID marker scan query class. An existing instance under this GUID is
		/// cloned into the ID marker class rather than created a second time.
		/// </summary>
		public static readonly Guid QRY_RFIDSCANQUERY_GUID = Guid.Parse("87AD94B5-011A-47EC-8A85-ABC1C6D80C6C");
		public static readonly Guid QRY_IDMARKERSCANQUERY_GUID = Guid.Parse("ab96fc1f-3080-49c7-8ebf-7cd71639e7bc");
	}
}
