namespace wfintegrationFramework.Properties {
    
    
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("wfintegrationFramework.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap btnNew_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnNew_BackgroundImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap btnOpen_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnOpen_BackgroundImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap btnSave_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnSave_BackgroundImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap btnPrint_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnPrint_BackgroundImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap btnRead_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnRead_BackgroundImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap btnWrite_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnWrite_BackgroundImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap btnSetting_BackgroundImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("btnSetting_BackgroundImage", resourceCulture)));
            }
        }
    }
}
