/*
 * SQLite rows for settings as key/value pairs, for available languages (one of them flagged
 * Default), and for translation entries indexed by language id.
 */
using SQLite;

namespace SOLRIFEN.Model.Internal
{
    public class Setting
    {
        [PrimaryKey]
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class Language
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Default { get; set; }
    }

    public class TranslationKeyValue
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed]
        public string LanguageId { get; set; }
        /// <summary>
        /// Key is not unique, so one language may hold the same key twice. TranslationService keeps
        /// the first of them.
        /// </summary>
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
