/*
 * A SQLite boolean preference row keyed by Key, where Value counts only when HasValue is set.
 */
using SQLite;

namespace Model.Types.AppConfig
{
  public class UserBoolPref
  {
    [PrimaryKey]
    public string Key { get; set; }

    public bool HasValue { get; set; }

    public bool Value { get; set; }
  }
}
