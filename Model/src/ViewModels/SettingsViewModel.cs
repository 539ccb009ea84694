/*
 * Every method reaches the private database through GetConnection or GetAsyncConnection, which
 * open it on first use and create the missing tables. Reads give null or a blank object when
 * nothing is stored. Writes replace the whole row that has the same key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Model.Databases;
using Model.Types;
using Model.Types.AppConfig;

namespace Model.ViewModels
{
    /// <summary>
    /// Reads and writes the settings (Preference rows, one per SettingsKey) and the user
    /// preferences (rows keyed by name) in the private database. A user preference never stored
    /// comes back with HasValue false.
    /// </summary>
    public class SettingsViewModel
    {
        /// <summary>
        /// Shared private database whose connection can be closed and reopened elsewhere.
        /// </summary>
        private readonly PrivateDB _db;

        public SettingsViewModel(PrivateDB db)
        {
            _db = db;
        }

        #region Settings

        /// <summary>
        /// Null when no row exists; PrefName is the primary key, so at most one row matches.
        /// </summary>
        public Task<Preference> GetSettingsAsync(SettingsKey key) =>
            _db.GetAsyncConnection().Table<Preference>().Where(p => p.PrefName == key).FirstOrDefaultAsync();

        public Preference GetSettings(SettingsKey key) =>
            _db.GetConnection().Table<Preference>().Where(p => p.PrefName == key).FirstOrDefault();

        /// <summary>
        /// Gives null both for a missing row and for a stored null value.
        /// </summary>
        public string GetSettingsValue(SettingsKey key) => GetSettings(key)?.PrefValue;

        /// <summary>
        /// Replaces any row with the same PrefName, so this both inserts and updates.
        /// </summary>
        public Task SetSetting(Preference preference) => _db.GetAsyncConnection().InsertOrReplaceAsync(preference);

        /// <summary>
        /// Deletes by primary key; a key that is not stored deletes nothing.
        /// </summary>
        public Task DeleteSetting(SettingsKey key) => _db.GetAsyncConnection().DeleteAsync<Preference>(key);

        #endregion

        #region User preferences

        /// <summary>
        /// When nothing is stored, returns a new object with only Key set and HasValue false, so
        /// callers must check HasValue before trusting Value.
        /// </summary>
        public async Task<UserBoolPref> GetUserBoolPref(string key) =>
            await _db.GetAsyncConnection().FindAsync<UserBoolPref>(key) ?? new UserBoolPref { Key = key };

        public async Task<UserStringPref> GetUserStringPref(string key) =>
            await _db.GetAsyncConnection().FindAsync<UserStringPref>(key) ?? new UserStringPref { Key = key };

        public async Task<UserLongPref> GetUserLongPref(string key) =>
            await _db.GetAsyncConnection().FindAsync<UserLongPref>(key) ?? new UserLongPref { Key = key };

        public async Task<UserDecimalPref> GetUserDecimalPref(string key) =>
            await _db.GetAsyncConnection().FindAsync<UserDecimalPref>(key) ?? new UserDecimalPref { Key = key };

        /// <summary>
        /// Setting HasValue true is what lets a reader tell a stored false or zero from a
        /// preference that was never set.
        /// </summary>
        public Task SaveUserBoolPref(string key, bool value) =>
            _db.GetAsyncConnection().InsertOrReplaceAsync(new UserBoolPref { Key = key, HasValue = true, Value = value });

        public Task SaveUserStringPref(string key, string value) =>
            _db.GetAsyncConnection().InsertOrReplaceAsync(new UserStringPref { Key = key, HasValue = true, Value = value });

        public Task SaveUserLongPref(string key, long value) =>
            _db.GetAsyncConnection().InsertOrReplaceAsync(new UserLongPref { Key = key, HasValue = true, Value = value });

        public Task SaveUserDecimalPref(string key, decimal value) =>
            _db.GetAsyncConnection().InsertOrReplaceAsync(new UserDecimalPref { Key = key, HasValue = true, Value = value });

        public Task DeleteUserBoolPref(string key) => _db.GetAsyncConnection().DeleteAsync<UserBoolPref>(key);

        public Task DeleteUserStringPref(string key) => _db.GetAsyncConnection().DeleteAsync<UserStringPref>(key);

        #endregion

        #region Enrollment keys

        /// <summary>
        /// Lists every stored key with its description, with no ordering applied.
        /// </summary>
        public async Task<IEnumerable<EnrollmentKeyInfo>> GetEnrollmentKeys() =>
            await _db.GetAsyncConnection().Table<EnrollmentKeyInfo>().ToListAsync();

        /// <summary>
        /// Saving a key that is already stored replaces its description.
        /// </summary>
        public Task SaveEnrollmentKey(string key, string description) =>
            _db.GetAsyncConnection().InsertOrReplaceAsync(new EnrollmentKeyInfo { Key = key, Description = description });

        #endregion
    }
}
