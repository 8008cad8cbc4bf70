namespace VisuNetCC4.Models.Properties;


/// <summary>
///   Bezogene, stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
/// </summary>
// Diese Klasse wurde von einem Tool automatisch generiert.
// Die Klasse wurde über ein Tool wie ResGen oder Visual Studio automatisch generiert.
// Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
// erneut aus oder erstellen Sie Ihr VS-Projekt neu.
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public class Enums {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Enums() {
    }
    
    /// <summary>
    ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VisuNetCC4.Models.Properties.Enums", typeof(Enums).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
    ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConectionStatus.ConnectionRefused ähnelt.
    /// </summary>
    public static string ConnectionStatus_ConnectionRefused {
        get {
            return ResourceManager.GetString("ConnectionStatus_ConnectionRefused", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConnectionStatus.FactoryReset ähnelt.
    /// </summary>
    public static string ConnectionStatus_FactoryReset {
        get {
            return ResourceManager.GetString("ConnectionStatus_FactoryReset", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConnectionStatus.Faulty ähnelt.
    /// </summary>
    public static string ConnectionStatus_Faulty {
        get {
            return ResourceManager.GetString("ConnectionStatus_Faulty", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConectionStatus.IncorrectPassword ähnelt.
    /// </summary>
    public static string ConnectionStatus_IncorrectPassword {
        get {
            return ResourceManager.GetString("ConnectionStatus_IncorrectPassword", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConnectionStatus.Offline ähnelt.
    /// </summary>
    public static string ConnectionStatus_Offline {
        get {
            return ResourceManager.GetString("ConnectionStatus_Offline", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConnectionStatus.Online ähnelt.
    /// </summary>
    public static string ConnectionStatus_Online {
        get {
            return ResourceManager.GetString("ConnectionStatus_Online", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die ConnectionStatus.Unknown ähnelt.
    /// </summary>
    public static string ConnectionStatus_Unknown {
        get {
            return ResourceManager.GetString("ConnectionStatus_Unknown", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die UserType.ActiveDirectoryUser ähnelt.
    /// </summary>
    public static string UserType_ActiveDirectoryUser {
        get {
            return ResourceManager.GetString("UserType_ActiveDirectoryUser", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die UserType.LocalUser ähnelt.
    /// </summary>
    public static string UserType_LocalUser {
        get {
            return ResourceManager.GetString("UserType_LocalUser", resourceCulture);
        }
    }
}
