namespace SOLRIFEN.WCF.Tools.Azure
{
    /// <summary>
    /// Stand-in for the Azure AD sign-in token source: no sign-in service is rebuilt here, so there is no token.
    /// </summary>
    public static class AzureAdToken
    {
        public static string Get() => string.Empty;
    }
}
