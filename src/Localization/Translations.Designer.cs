namespace JalsaNix.Plugins.Localization {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e cos√¨ via.
    /// </summary>
    // Questa classe √® stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite una utilit√† quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Translations {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translations() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JalsaNix.Plugins.Localization.Translations", typeof(Translations).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della propriet√† CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a byte.
        /// </summary>
        internal static string DimensionUnitOfMeasure {
            get {
                return ResourceManager.GetString("DimensionUnitOfMeasure", resourceCulture);
            }
        }

		/// <summary>
		///   Ricerca una stringa localizzata simile a Photos.
		/// </summary>
		internal static string Photos
		{
			get
			{
				return ResourceManager.GetString("Photos", resourceCulture);
			}
		}

		/// <summary>
		///   Cerca una stringa localizzata simile a Local Flights Viewer.
		/// </summary>
		internal static string PluginCaption {
            get {
                return ResourceManager.GetString("PluginCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about an hour.
        /// </summary>
        internal static string RelativeTimeAboutHour {
            get {
                return ResourceManager.GetString("RelativeTimeAboutHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about {0} hours.
        /// </summary>
        internal static string RelativeTimeAboutHours {
            get {
                return ResourceManager.GetString("RelativeTimeAboutHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about a minute.
        /// </summary>
        internal static string RelativeTimeAboutMinute {
            get {
                return ResourceManager.GetString("RelativeTimeAboutMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about a month.
        /// </summary>
        internal static string RelativeTimeAboutMonth {
            get {
                return ResourceManager.GetString("RelativeTimeAboutMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about {0} months.
        /// </summary>
        internal static string RelativeTimeAboutMonths {
            get {
                return ResourceManager.GetString("RelativeTimeAboutMonths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about a year.
        /// </summary>
        internal static string RelativeTimeAboutYear {
            get {
                return ResourceManager.GetString("RelativeTimeAboutYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a about {0} years.
        /// </summary>
        internal static string RelativeTimeAboutYears {
            get {
                return ResourceManager.GetString("RelativeTimeAboutYears", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a ago.
        /// </summary>
        internal static string RelativeTimeAgo {
            get {
                return ResourceManager.GetString("RelativeTimeAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a a day.
        /// </summary>
        internal static string RelativeTimeDay {
            get {
                return ResourceManager.GetString("RelativeTimeDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a {0} days.
        /// </summary>
        internal static string RelativeTimeDays {
            get {
                return ResourceManager.GetString("RelativeTimeDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a from now.
        /// </summary>
        internal static string RelativeTimeFromNow {
            get {
                return ResourceManager.GetString("RelativeTimeFromNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a less than a minute.
        /// </summary>
        internal static string RelativeTimeLessMinute {
            get {
                return ResourceManager.GetString("RelativeTimeLessMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a {0} minutes.
        /// </summary>
        internal static string RelativeTimeMinutes {
            get {
                return ResourceManager.GetString("RelativeTimeMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Kml Source.
        /// </summary>
        internal static string SaveKmlTitle {
            get {
                return ResourceManager.GetString("SaveKmlTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Photo.
        /// </summary>
        internal static string SavePhotoTitle {
            get {
                return ResourceManager.GetString("SavePhotoTitle", resourceCulture);
            }
        }

		/// <summary>
		///   Cerca una stringa localizzata simile a Upload is in progress...
		/// </summary>
		internal static string UploadInProgress
		{
			get
			{
				return ResourceManager.GetString("UploadInProgress", resourceCulture);
			}
		}
	}
}
