namespace Model.Types.AppConfig
{
    /// <summary>
    /// Which kind of value AppConfig.GetConfigValue returns. Boolean comes first, so
    /// default(ConfigKeyType) asks for a boolean.
    /// </summary>
    public enum ConfigKeyType
    {
        Boolean,
        String,
        Color,
        Integer,
        Decimal,
        FontFamily,
        Employee,
        AppSettings,
        General,
        Inventory
    }
}
