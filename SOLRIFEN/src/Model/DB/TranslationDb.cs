/*
 * Declares the language database: its file name and its two table types, languages and translation
 * key-value pairs, which BaseDB creates when an instance is constructed.
 */
using SOLRIFEN.Model.DB;
using SOLRIFEN.Model.Internal;
using System;

namespace SOLRIFEN.Model.DB
{
    class TranslationDb : BaseDB
    {
        public override string DBFileName
        {
            get
            {
                return "_internal_.languages.db";
            }
        }

        public override Type[] TableTypes
        {
            get
            {
                return new Type[] {
                    typeof(Language),
                    typeof(TranslationKeyValue)
                };
            }
        }
    }
}
