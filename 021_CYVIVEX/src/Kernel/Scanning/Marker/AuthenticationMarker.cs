using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    /// <summary>
    /// Class for authentication marker
    /// </summary>
    public class AuthenticationMarker : IIdentificationMarker<String>
    {
        /// <summary>
        /// Name of marker
        /// </summary>
        private String mName;
        /// <summary>
        /// ID of marker
        /// </summary>
        private String mID;
        /// <summary>
        /// Determines the presence of Password client side authentication code.
        /// </summary>
        private bool mRequestPassword = true;
        /// <summary>
        /// Determines the presence of PIN client side authentication code.
        /// </summary>
        private bool mRequestPIN = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public AuthenticationMarker()
        {
        }

        /// <summary>
        /// The name stays null, so ToString shows only the ID.
        /// </summary>
        public AuthenticationMarker(String ID)
        {
            this.mID = ID;
        }

        /// <summary>
        /// The ID is set through the single-argument constructor before the name.
        /// </summary>
        public AuthenticationMarker(String name, String ID)
            :this(ID)
        {
            this.mName = name;
        }

        /// <summary>
        /// Marker type
        /// </summary>
        public MarkerTypes Type
        {
            get
            {
                // The type is fixed; it tells this marker apart from IdMarker, which reports
                // Identification.
                return MarkerTypes.Authentication;
            }
        }

        /// <summary>
        /// Name of marker
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public String ID
        {
            get
            {
                return mID;
            }
            set
            {
                mID = value;
            }
        }

        /// <summary>
        /// Determines the presence of Password client side authentication code.
        /// </summary>
        public bool RequestPassword
        {
            // Defaults to true, so a new marker asks for a password unless this is cleared.
            get
            {
                return mRequestPassword;
            }
            set
            {
                mRequestPassword = value;
            }
        }
        /// <summary>
        /// Determines the presence of PIN client side authentication code.
        /// </summary>
        public bool RequestPIN
        {
            // Defaults to false; the PIN request must be switched on explicitly.
            get
            {
                return mRequestPIN;
            }
            set
            {
                mRequestPIN = value;
            }
        }

        public override string ToString()
        {
            // A null ID gives an empty string even when a name is set.
            if (mID == null) return "";

            // With a non-empty name, the output is "name: ID"; otherwise it is the bare ID.
            if (!String.IsNullOrEmpty(mName))
                return mName + ": " + mID.ToString();

            return mID.ToString();
        }

        public override bool Equals(object obj)
        {
            AuthenticationMarker idMarker = obj as AuthenticationMarker;
            if (idMarker != null && idMarker.ID != null && ID != null)
            {
                return idMarker.ID.Equals(this.ID);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return mID == null ? base.GetHashCode() : mID.GetHashCode();
        }

    }
}
