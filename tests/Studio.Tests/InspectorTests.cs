/*
 * Checks that an inspectable object built from an object's properties gets one editor per kept
 * property, that the document's editor provider is asked before the default builders, and that
 * each editor reads and writes the property on the owning object. The first test points
 * IoC.GetInstance at SampleGraphEditors for the contract type SampleElement names. It also adds a
 * string builder to the shared default builder list and clears that list in finally, so the
 * builder does not stay in other tests. The second test resolves nothing and relies on the
 * built-in editors alone.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Common.Interfaces;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using Xunit;

// The tests set the static IoC resolver and the default editor builders, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Studio.Tests
{
    public class SampleGraph { }

    public class TextEditorViewModel : EditorBase<string> { }

    public class NumberEditorViewModel : EditorBase<int> { }

    /// <summary>
    /// Matches only properties whose type is exactly T, because it compares the types with ==, and
    /// builds a new TEditor on each call. For example, with T as string it matches Name and Title
    /// but not Count.
    /// </summary>
    public class TypeEditorBuilder<T, TEditor> : PropertyEditorBuilder where TEditor : IEditor, new()
    {
        public override bool IsApplicable(PropertyDescriptor propertyDescriptor) => propertyDescriptor.PropertyType == typeof(T);
        public override IEditor BuildEditor(PropertyDescriptor propertyDescriptor) => new TEditor();
    }

    /// <summary>
    /// Gives an editor only for a property named "Title" and returns null for any other. The first
    /// test expects a null result to hand the property on to the default builders, as it does for
    /// Name.
    /// </summary>
    public class SampleGraphEditors : IGenericPropertyEditorBuilderProvider<SampleGraph>, IPropertyEditorBuilderProvider
    {
        public IEditor CreateEditor(PropertyDescriptor propertyDescriptor) =>
            propertyDescriptor.Name == "Title" ? new NumberEditorViewModel() : null;
    }

    public class SampleElement : IInspectableObjectProvider
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
        [Browsable(false)]
        public string Hidden { get; set; }
        public string Skipped { get; set; }

        /// <summary>
        /// Builds a new inspectable object each time the property is read. The filter drops
        /// Skipped, and the first test expects Hidden to be dropped for its Browsable(false)
        /// attribute.
        /// </summary>
        public IInspectableObject InspectableObject =>
            new InspectableObjectBuilder().WithObjectProperties(this, p => p.Name != "Skipped").ToInspectableObject();

        /// <summary>
        /// The first test resolves this contract type through IoC to find the editor provider.
        /// </summary>
        public Type PropertyEditorBuilderProviderContractType => typeof(IGenericPropertyEditorBuilderProvider<SampleGraph>);
    }

    public class SwitchElement
    {
        public bool? Released { get; set; }
    }

    public class InspectorTests
    {
        [Fact]
        public void Inspected_object_gets_its_documents_editors_first_then_the_default_ones_bound_to_its_properties()
        {
            // Only the provider contract resolves; every other request gets null.
            IoC.GetInstance = (type, key) => type == typeof(IGenericPropertyEditorBuilderProvider<SampleGraph>) ? new SampleGraphEditors() : null;
            DefaultPropertyInspectors.InspectorBuilders.Add(new TypeEditorBuilder<string, TextEditorViewModel>());
            try
            {
                var element = new SampleElement { Name = "first", Count = 3 };
                var editors = element.InspectableObject.Inspectors.ToList();

                // Title gets the provider's number editor although it is a string, so the provider
                // won over the string builder added above.
                Assert.Equal(new[] { "Title", "Name", "Count" }, editors.Select(e => e.Name));
                Assert.IsType<NumberEditorViewModel>(editors[0]);

                var name = Assert.IsType<TextEditorViewModel>(editors[1]);
                Assert.Equal("first", name.Value);
                // Writing the editor's Value goes through the bound property descriptor into the
                // element's Name property.
                name.Value = "second";
                Assert.Equal("second", element.Name);
                Assert.Same(element, name.BoundPropertyDescriptor.PropertyOwner);
            }
            finally
            {
                DefaultPropertyInspectors.InspectorBuilders.Clear();
            }
        }

        [Fact]
        public void Boolean_that_may_be_unset_gets_the_check_box_editor()
        {
            // No provider resolves, so the editor has to come from the built-in builders.
            IoC.GetInstance = (type, key) => null;
            var element = new SwitchElement();

            var editor = Assert.IsType<CheckBoxEditorViewModel>(
                new InspectableObjectBuilder().WithObjectProperties(element, p => true).ToInspectableObject().Inspectors.Single());

            // The editor starts out null because Released is unset, and writing true is expected
            // to reach the element.
            Assert.Null(editor.Value);
            editor.Value = true;
            Assert.Equal(true, element.Released);
        }
    }
}
