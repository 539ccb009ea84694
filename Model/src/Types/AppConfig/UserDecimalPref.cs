/*
 * A SQLite decimal preference row keyed by Key, where Value counts only when HasValue is set.
 */
using SQLite;

namespace Model.Types.AppConfig
{
  public class UserDecimalPref
  {
    [PrimaryKey]
    public string Key { get; set; }

    public bool HasValue { get; set; }

    public decimal Value { get; set; }
  }
}
