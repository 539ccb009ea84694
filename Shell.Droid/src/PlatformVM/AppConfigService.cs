/*
 * Applies the application configuration, taken either from a gzip-packed config.xml sent by the
 * server or from an object already in memory. The byte-array path saves the bytes to the Config
 * folder and unpacks them to config.xml. It then parses that file with DataContractSerializer into
 * Tool.AppConfiguration. Both paths then call AppConfigCommon.SetAppConfigValues to apply the
 * stored configuration.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Shell.PCL.Components;
using Model.ViewModels;
using Model.Interfaces;
using System.Runtime.Serialization;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using AndroidTools.Helpers;
using Model.Types.AppConfig;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using Model.Tools;
using SOLRIFEN;

namespace Shell.Droid.PlatformVM {
	public class AppConfigService : IAppConfigService {
		SettingsViewModel _setVM = ComponentsContainer.Context.Resolve<SettingsViewModel>();
		string _configXmlZip = "config.xml.zip";
		string _configXml = "config.xml";

		public async Task GetAppConfig(byte[] serverinfo)
		{
			try {
				// With null bytes nothing is written, and the config.xml already on disk, if any,
				// is parsed again.
				if (serverinfo != null) {
					iUtil.GetFolder("Config");

					string file = Path.Combine(iUtil.DocumentsPath, "Config", _configXmlZip);
					File.WriteAllBytes(file, serverinfo);
					// Unpacked next to the zip as config.xml, which DeserializeAppConfig reads.
					iUtil.GZUnZip(file, Path.Combine(iUtil.DocumentsPath, "Config", _configXml));
				}
				DeserializeAppConfig();
			} catch (Exception e) {
				// A failure while writing, unpacking or parsing is logged, and no values are applied.
				Solrifen.Log("Couldn't load the app configuration", e);
				return;
			}

			await AppConfigCommon.SetAppConfigValues();
		}
		public async Task GetAppConfig (ApplicationConfigurationInfo applicationConfiguration)
        {
			// Skips the disk entirely; nothing is written to or read from the Config folder.
			Tool.AppConfiguration = applicationConfiguration;
			await AppConfigCommon.SetAppConfigValues();
		}
		void DeserializeAppConfig()
		{
			ApplicationConfigurationInfo applicationConfiguration = null;
			string documentsPath = iUtil.DocumentsPath; // Documents folder
			string path = Path.Combine(documentsPath, "Config", _configXml);
			// When no config.xml exists, Tool.AppConfiguration keeps its previous value, yet
			// SetAppConfigValues still runs afterwards.
			if (File.Exists(path)) {
				string xmlString = System.IO.File.ReadAllText(path);
				using (System.IO.Stream stream = new System.IO.MemoryStream()) {
					byte[] data = System.Text.Encoding.UTF8.GetBytes(xmlString);
					stream.Write(data, 0, data.Length);
					stream.Position = 0;
					System.Runtime.Serialization.DataContractSerializer deserializer = new 
					System.Runtime.Serialization.DataContractSerializer(typeof(ApplicationConfigurationInfo));
					applicationConfiguration = (ApplicationConfigurationInfo)deserializer.ReadObject(stream);
				}
				Tool.AppConfiguration = applicationConfiguration;
			}
		}
	}
}
