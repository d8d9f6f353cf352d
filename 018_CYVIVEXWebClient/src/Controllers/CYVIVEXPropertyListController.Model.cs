using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service;
using CYVIVEX.WebClient.Models;

namespace CYVIVEX.WebClient.Controllers
{
    /// <summary>
    /// The model half of the property list: builds the property models of an owner and writes posted values back.
    /// </summary>
    public partial class CYVIVEXPropertyListController
    {
        /// <summary>
        /// The property list of content with the route to it; null for no content.
        /// </summary>
        private async Task<IUBIKPropertyListViewModel> GenerateModel(IWinXContent content)
        {
            if (content == null)
            {
                return null;
            }

            var model = new CYVIVEXPropertyListViewModel();
            await FillPropertyList(model, content);
            model.NavigationRouteItems = (await NavigationMemory.GetBackRouteContent(content.UID)).Reverse<NavigationInfo>().ToList();
            return model;
        }

        /// <summary>
        /// The dynamic page for a content list: the list with its owner's properties (the list keeps its route).
        /// </summary>
        public async Task<CYVIVEXDynamicContentListViewModel> GenerateDynamicModel(CYVIVEXContentListViewModel contentList)
        {
            return await GenerateDynamicModel(new CYVIVEXDynamicContentListViewModel(contentList));
        }

        public async Task<CYVIVEXDynamicContentListViewModel> GenerateDynamicModel(CYVIVEXDynamicContentListViewModel model)
        {
            if (model != null && model.Owner != null)
            {
                await FillPropertyList(model, model.Owner);
            }

            return model;
        }

        private async Task FillPropertyList(CYVIVEXPropertyListViewModel model, IWinXContent content)
        {
            var manager = SessionDataProvider.GetClassificationManager();
            model.Owner = content;
            model.OwnerUID = content.UID;
            model.Version = content.Version;
            model.OwnerIsQuery = manager.GetQueryClassification()?.FullfilledBy(content) ?? false;
            model.OwnerIsFileDocument = manager.GetFileDocumentClassification()?.FullfilledBy(content) ?? false;
            model.EditModels = new List<CYVIVEXPropertyViewModel>();
            foreach (IProperty property in SessionDataProvider.GetVisibleProperties(content))
            {
                model.EditModels.Add(new CYVIVEXPropertyViewModel
                {
                    ID = property.ID,
                    Description = property.MetaProperty.Description,
                    PropertyType = property.MetaProperty.PropertyType,
                    DisplayValue = await GetDisplayValue(property),
                    Value = Convert.ToString(property.GenericValue),
                    GenericValue = property.GenericValue,
                    Owner = content,
                    Property = property,
                });
            }
        }

        /// <summary>
        /// Writes the posted values into the content's writeable properties in one go (each with a new validation
        /// time) and saves the content locally, ready for the commit. A value that does not read as the property's
        /// type leaves the property as it is. Each posted edit model gets its property attached.
        /// </summary>
        private void CommitProperties(IWinXContent content, CYVIVEXPropertyListViewModel savedModel)
        {
            if (content == null || savedModel?.EditModels == null)
            {
                return;
            }

            bool changed = false;
            foreach (CYVIVEXPropertyViewModel editModel in savedModel.EditModels)
            {
                IProperty property = SessionDataProvider.GetProperty(content, editModel.ID);
                editModel.Property = property;
                if (property != null && editModel.IsWriteable && TrySetValue(property, editModel.Value))
                {
                    property.ValidationTS = DateTime.Now;
                    changed = true;
                }
            }

            if (changed)
            {
                content.Save();
            }
        }

        private static bool TrySetValue(IProperty property, string text)
        {
            bool empty = string.IsNullOrWhiteSpace(text);
            switch (property.MetaProperty.PropertyType)
            {
                case PropertyTypes.String:
                    return Set(property, text);
                case PropertyTypes.Int:
                    int i;
                    return empty ? Set<int?>(property, null) : int.TryParse(text, out i) && Set<int?>(property, i);
                case PropertyTypes.Double:
                    double d;
                    return empty ? Set<double?>(property, null) : double.TryParse(text, out d) && Set<double?>(property, d);
                case PropertyTypes.Bool:
                    // A check box posts "true,false" when ticked and "false" when not.
                    bool b;
                    return empty ? Set<bool?>(property, null) : bool.TryParse(text.Split(',')[0], out b) && Set<bool?>(property, b);
                case PropertyTypes.DateTime:
                    DateTime t;
                    return empty ? Set<DateTime?>(property, null) : DateTime.TryParse(text, out t) && Set<DateTime?>(property, t);
                case PropertyTypes.Guid:
                    Guid g;
                    return empty ? Set<Guid?>(property, null) : Guid.TryParse(text, out g) && Set<Guid?>(property, g);
                default:
                    return false;
            }
        }

        private static bool Set<T>(IProperty property, T value)
        {
            var typed = property as IProperty<T>;
            if (typed == null || Equals(typed.Value, value))
            {
                return false;
            }

            typed.Value = value;
            return true;
        }
    }
}
