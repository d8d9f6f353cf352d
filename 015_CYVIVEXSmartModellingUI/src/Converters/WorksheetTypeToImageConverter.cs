/*
 * Maps a view-model type name, passed as a string, to an icon for that kind of worksheet. Each
 * graph view model is matched to the command definition that opens it, and that command is created
 * only to read its IconSource. One name is mapped straight to an image resource instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.Commands;

namespace CYVIVEX.SmartModelling.UI.Converters
{
    public class WorksheetTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                string name = value as string;
                WPF.Gemini.Framework.Commands.CommandDefinition cd = null;

                try
                {

                    // Matching uses Type.Name, so namespaces are ignored, and renaming a
                    // view-model class changes the string this converter expects.
                    if (name == typeof(InheritanceGraphViewModel).Name)
                        cd = new OpenInheritanceGraphCommandDefinition();
                    if (name == typeof(Modules.ApplicationGraph.ViewModels.ApplicationGraphViewModel).Name)
                        cd = new OpenApplicationGraphCommandDefinition();
                    if (name == typeof(Modules.RelationInstanceGraph.ViewModels.RelationInstanceGraphViewModel).Name)
                        cd = new OpenRelationInstanceGraphCommandDefinition();
                    if (name == typeof(Modules.RelationInstanceGraph.ViewModels.RelationInstanceGraphViewModel).Name)
                        cd = new OpenRelationInstanceGraphCommandDefinition();
                    if (name == typeof(Modules.MetaProxyGraph.ViewModels.MetaProxyGraphViewModel).Name)
                        cd = new OpenMetaProxyGraphCommandDefinition();

                    // This name has no command definition here, so a pack URI to a bundled image
                    // is returned directly.
                    if (name == "BulkEditorViewModel")
                        return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/ContentBulk.png");

                    // When no name matched, cd is still null and this line throws. The empty catch
                    // then lets the method return Binding.DoNothing, which leaves the target
                    // property unchanged.
                    return cd.IconSource;
                }
                catch (Exception)
                { }
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
