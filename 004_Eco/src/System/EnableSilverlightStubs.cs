namespace System {
    public class SerializableAttribute : Attribute {
        public SerializableAttribute() { }
    }
}

namespace System.Drawing.Design {
    /// <summary>
    /// Empty placeholder so types that name UITypeEditor, for example as an EditorAttribute base
    /// type, compile on Silverlight; it offers no editing behaviour.
    /// </summary>
    public class UITypeEditor {
        public UITypeEditor() { }
    }
}

namespace System.ComponentModel {
    /// <summary>
    /// ToolboxItemAttribute is not supported on Silverlight; this stub exists only
    /// so that interfaces that reference it compile.
    /// </summary>
    public class ToolboxItemAttribute : Attribute {
        public ToolboxItemAttribute(bool defaultType) { }
    }

    /// <summary>
    /// EditorAttribute is not supported on Silverlight; this stub exists only
    /// so that interfaces that reference it compile.
    /// </summary>
    public sealed class EditorAttribute : Attribute {
        /// <summary>
        /// Both arguments are accepted and discarded, so no editor is ever associated on this
        /// platform.
        /// </summary>
        public EditorAttribute(string typeName, Type baseType) { }
    }

    /// <summary>
    /// DesignerSerializationVisibilityAttribute is not supported on Silverlight; this stub
    /// exists only so that interfaces that reference it compile.
    /// </summary>
    public sealed class DesignerSerializationVisibilityAttribute : Attribute {
        public DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility visibility) { }
    }

    /// <summary>
    /// ListBindableAttribute is not supported on Silverlight; this stub
    /// exists only so that interfaces that reference it compile.
    /// </summary>
    public sealed class ListBindableAttribute : Attribute {
        public ListBindableAttribute(bool listBindable) { }
    }
}
