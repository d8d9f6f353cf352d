using System;
using System.Linq;
using System.Text;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.Service
{
    // Server halves of the property value contracts linked from the client contracts (007): each
    // is filled from a kernel property and its meta property. The property is null when only the
    // meta information is sent (no value for the client's OS, or an added empty property).

    public partial class TypePropertyValue<T>
    {
        public TypePropertyValue(IBaseProperty property, IMetaProperty metaProperty)
        {
            InitWithMetaProperty(metaProperty);
            SetValidationInformation(property, metaProperty);
            if (property != null)
            {
                DisplayValue = property.DisplayValue();
                Value = property.IsNull() ? default(T) : ToValue(property.GetValue(), metaProperty);
                // One slot per index of the meta property, as for the default values.
                if (metaProperty != null && metaProperty.IndexCount > 0)
                {
                    IndexValues = new T[metaProperty.IndexCount];
                    for (int i = 0; i < IndexValues.Length; i++)
                    {
                        IndexValues[i] = property.IsNull(i) ? default(T) : ToValue(property.GetValue(i), metaProperty);
                    }
                }
            }
        }

        /// <summary>
        /// A value of the contract's own type is taken, null clears the value; a value of another type is ignored.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value == null)
            {
                Value = default(T);
            }
            else if (value is T)
            {
                Value = (T)value;
            }
        }

        /// <summary>
        /// A kernel value of the contract's own type is taken as it is; any other gives the default.
        /// </summary>
        protected virtual T ToValue(object value, IMetaProperty metaProperty)
        {
            return value is T ? (T)value : default(T);
        }
    }

    public partial class PngIconPropertyValue
    {
        public PngIconPropertyValue() { }

        public PngIconPropertyValue(IBaseProperty property, IMetaProperty metaProperty) : base(property, metaProperty) { }

        /// <summary>
        /// Replaces the icon (e.g. by a computed thumbnail).
        /// </summary>
        public virtual void SetValue(PngIconData value)
        {
            this.Value = value;
        }

        /// <summary>
        /// The kernel holds byte streams as text: images as Base64, text streams as plain text.
        /// </summary>
        protected override PngIconData ToValue(object value, IMetaProperty metaProperty)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ToValue(value, metaProperty);
            }
            bool plainText = metaProperty != null && metaProperty.ByteStreamType == ByteStreamTypes.String;
            return new PngIconData { Value = plainText ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text) };
        }
    }

    public partial class GuidPropertyValue
    {
        public GuidPropertyValue(IBaseProperty property, IMetaProperty metaProperty)
        {
            InitWithMetaProperty(metaProperty);
            SetValidationInformation(property, metaProperty);
            if (property != null)
            {
                DisplayValue = property.DisplayValue();
                Value = property.IsNull() ? null : property.GetValue() as Guid?;
                if (metaProperty != null && metaProperty.IndexCount > 0)
                {
                    IndexValues = new Guid?[metaProperty.IndexCount];
                    for (int i = 0; i < IndexValues.Length; i++)
                    {
                        IndexValues[i] = property.IsNull(i) ? null : property.GetValue(i) as Guid?;
                    }
                }
            }
        }
    }

    public partial class GeoPropertyValue
    {
        public GeoPropertyValue(IBaseProperty property, IMetaProperty metaProperty)
        {
            InitWithMetaProperty(metaProperty);
            SetValidationInformation(property, metaProperty);
            if (property != null)
            {
                DisplayValue = property.DisplayValue();
                GeoInformation geo = property.IsNull() ? null : property.GetValue() as GeoInformation;
                Value = geo != null ? new GeoData(geo) : null;
            }
        }
    }

    public partial class FileReferencePropertyValue
    {
        public FileReferencePropertyValue(IBaseProperty property, IMetaProperty metaProperty)
        {
            InitWithMetaProperty(metaProperty);
            SetValidationInformation(property, metaProperty);
            if (property != null)
            {
                DisplayValue = property.DisplayValue();
                // The kernel holds the file name of the reference.
                string fileName = property.IsNull() ? null : property.GetValue() as string;
                Value = fileName != null ? new FileReferenceData { FileName = fileName } : null;
            }
        }
    }

    public partial class GeographyPropertyValue
    {
        public GeographyPropertyValue() { }

        public GeographyPropertyValue(IBaseProperty property, IMetaProperty metaProperty)
        {
            InitWithMetaProperty(metaProperty);
            SetValidationInformation(property, metaProperty);
            if (property != null)
            {
                DisplayValue = property.DisplayValue();
                GeoFigure figure = property.IsNull() ? null : property.GetValue() as GeoFigure;
                if (figure != null)
                {
                    // The shape goes out as its kind (1 line, 2 polygon) and its points.
                    Value = new CYVIVEX.Service.DTO.V252.Geography
                    {
                        GeoType = (int)figure.GeoType,
                        Points = figure.Points().Select(p => new GeoData(p)).ToArray()
                    };
                }
            }
        }
    }
}
