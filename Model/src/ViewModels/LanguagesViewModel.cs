using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using SOLRIFEN.Model.Internal;
using SOLRIFEN.Tools;
using PortableTools.MVVMHelpers;
using Model.Tools;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Internal = SOLRIFEN.Model.Internal;

namespace Model.ViewModels {
	/// <summary>
	/// Lists the available languages, marks the current one as default, and switches the preferred
	/// language after the user confirms.
	/// </summary>
	public class LanguagesViewModel : BaseViewModel {
		private string _title;
		public string Title {
			get => _title;
			set {
				_title = value;
				OnPropertyChanged();
			}
		}

		private ObservableCollection<Language> _languages;
		public ObservableCollection<Language> Languages {
			get => _languages;
			set {
				_languages = value;
				OnPropertyChanged();
			}
		}


		private Language _selectedLanguage;
		public Language SelectedLanguage {
			get => _selectedLanguage;
			set {
				_selectedLanguage = value;
				OnPropertyChanged();
			}
		}


		private ICommand _languageSelectedCommand;
		public ICommand LanguageSelectedCommand {
			get => _languageSelectedCommand;
			set {
				_languageSelectedCommand = value;
				OnPropertyChanged();
			}
		}


		public LanguagesViewModel() {
            Title = TranslationService.Translated("Languages");
        }

		public override void Init(params object[] args) {
			base.Init(args);
			// The command exists only after Init runs; bindings read before that get null.
			LanguageSelectedCommand = new Command(HandleLanguageSelectedCommand);
			
			LoadLanguages();
		}

		private void HandleLanguageSelectedCommand(object obj) {
			if (obj is Language lang) {
				Device.BeginInvokeOnMainThread(async () => {
					if (await UserDialogs.Instance.ConfirmAsync(TranslationService.Translated("Set selected language as default ? Changes will be completely applied after app restart."), TranslationService.Translated("Set language?")))
					{
						TranslationService.SetPreferredLanguage(lang);
						// Reloading moves the Default flag to the newly preferred language.
						LoadLanguages();
					}
				});
			}
		}

		private void LoadLanguages() {
			ShowLoadingIndicator(TranslationService.Translated("Loading..."));
			// Runs off the UI thread, so the Languages setter raises PropertyChanged from a
			// background thread. On failure Languages keeps its previous value and the error
			// message goes to the loading indicator.
			Task.Run(async () => {
				try {
					var languages = await TranslationService.LoadAvailableLanguages();
					var distinctLanguages = languages?.DistinctBy(lang => lang.Id);

					distinctLanguages?.ForEach(lang => {
						if (lang.Id == TranslationService.CurrentLanguageId) {
							lang.Default = true;
						} else {
							lang.Default = false;
						}
					});

					// A null language list gives an empty collection rather than a null one.
					Languages = new ObservableCollection<Language>(distinctLanguages ?? new List<Language>());

					HideLoadingIndicator();
				} catch (Exception ex) {
					HideLoadingIndicator(false, ex.Message);
				}
			});


		}
	}
}
