using System;
using CSLA;
using OblaVo.CSLAUtils.TypeFactory;
using Xunit;

namespace OblaVo.CSLAUtils.TypeFactory.Tests
{
    [Serializable]
    public class Widget : BusinessBase
    {
        public string Name;

        public static Widget NewWidget() { return new Widget { Name = "new" }; }
        public static Widget NewWidget(string name) { return new Widget { Name = name }; }
        public static Widget GetWidget(int id) { return new Widget { Name = "fetched " + id }; }
    }

    public class ObjectTypeFactoryTests
    {
        [Fact]
        public void ObjectsAreMadeThroughTheTypesStaticFactoriesByRegisteredName()
        {
            // The factory is a shared singleton, and a repeat registration is ignored, so each
            // test can register in any order.
            ObjectTypeFactory.Instance.Register("Widget", typeof(Widget));
            // A second registration of the name is ignored.
            ObjectTypeFactory.Instance.Register("Widget", typeof(string));

            // Without arguments NewWidget() is called; with a string, NewWidget(string); GetObject
            // with an int calls GetWidget(int).
            Assert.Equal("new", ((Widget)ObjectTypeFactory.Instance.CreateObject("Widget")).Name);
            Assert.Equal("named", ((Widget)ObjectTypeFactory.Instance.CreateObject("Widget", new object[] { "named" })).Name);
            Assert.Equal("fetched 7", ((Widget)ObjectTypeFactory.Instance.GetObject("Widget", new object[] { 7 })).Name);

            // No factory for these arguments, and no such name: nothing is made.
            Assert.Null(ObjectTypeFactory.Instance.CreateObject("Widget", new object[] { 1.5 }));
            Assert.Null(ObjectTypeFactory.Instance.CreateObject("Gadget"));
        }

        [Fact]
        public void ATypedListDescribesTheRegisteredType()
        {
            ObjectTypeFactory.Instance.Register("Widget", typeof(Widget));
            var list = ObjectTypeFactory.Instance.GetTypedList("Widget");
            // IsDirty comes from BusinessBase, so inherited properties are described too.
            Assert.NotNull(list.GetItemProperties(null).Find("IsDirty", false));
            Assert.Null(ObjectTypeFactory.Instance.GetTypedList("Gadget"));
        }
    }
}
