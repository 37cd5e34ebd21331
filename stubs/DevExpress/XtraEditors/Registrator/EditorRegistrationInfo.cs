// Stand-in for the DevExpress editor registration: the editors known by name, each with the type
// of its repository item. An editor makes its Properties from the entry for its EditorTypeName.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>Names the static method that registers the repository item's editor.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName)
        {
            RegisterMethodName = registerMethodName;
        }

        public string RegisterMethodName { get; }
    }

    public class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

        private EditorRegistrationInfo()
        {
            Editors.Add(new EditorClassInfo("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit), null, null, true));
            Editors.Add(new EditorClassInfo("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit), null, null, true));
            Editors.Add(new EditorClassInfo("HyperLinkEdit", typeof(HyperLinkEdit), typeof(RepositoryItemHyperLinkEdit), null, null, true));
        }

        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
    }

    /// <summary>The registered editors; the latest entry for a name wins.</summary>
    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        public EditorClassInfo this[string name] => Items.LastOrDefault(i => i.Name == name);
    }

    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
        }

        public string Name { get; }

        public Type EditorType { get; }

        public Type PropertiesType { get; }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Named in a registration; the stand-in's text box draws itself.</summary>
    public class TextEditViewInfo
    {
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Named in a registration; the stand-in's text box draws itself.</summary>
    public class TextEditPainter
    {
    }
}
