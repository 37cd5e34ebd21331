// Stand-in for the DevExpress editor registration: the editors known by name, each with the type
// of its repository item. An editor makes its Properties from the entry for its EditorTypeName.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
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

        /// <summary>The entry for the name; when there is none yet, the repository items of the
        /// editor's assembly first run the register methods their UserRepositoryItem names.</summary>
        internal EditorClassInfo Find(string name, Assembly editorAssembly)
        {
            if (Editors[name] == null)
            {
                foreach (Type type in editorAssembly.GetTypes())
                {
                    var attribute = (UserRepositoryItemAttribute)Attribute.GetCustomAttribute(type, typeof(UserRepositoryItemAttribute));
                    if (attribute != null)
                        type.GetMethod(attribute.RegisterMethodName, BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
                }
            }
            return Editors[name];
        }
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
