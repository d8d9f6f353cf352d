/*
 * Editable point of interest with name, description, distance, image, layer, UID and an optional
 * geo location. HasChanges marks pending edits, which SaveChanges keeps and DiscardChanges drops;
 * CanEdit and IsGeo are read-only.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Library.Interfaces
{
    public interface IUBIKPOI
    {
        string Name { get; set; }

        string Description { get; set; }

        double Distance { get; set; }

        bool IsGeo { get; }

        byte[] Image { get; set; }

        Guid LayerID { get; set; }

        Guid UID { get; set; }

        IGeoInformation GeoLocation { get; set; }

        bool CanEdit { get; }

        bool HasChanges { get; }

        void SaveChanges();

        void DiscardChanges();
    }
}
