namespace Analyzer.Utilities.FlowAnalysis.Analysis.TaintedDataAnalysis
{
    /// <summary>
    /// Kind of tainted data sink.
    /// </summary>
    internal enum SinkKind
    {
        /// <summary>
        /// Direct SQL Execute/Run method in various ADO.NET libraries.
        /// </summary>
        Sql,

        /// <summary>
        /// Dll import method.
        /// </summary>
        Dll,

        /// <summary>
        /// HttpResponse.Write method.
        /// </summary>
        InformationDisclosure,

        /// <summary>
        /// All write methods to write HTML into an HTTP response.
        /// </summary>
        Xss,

        /// <summary>
        /// Method accepting file path as parameter.
        /// </summary>
        FilePathInjection,

        /// <summary>
        /// Executable file names in System.Diagnostics.Process.
        /// </summary>
        ProcessCommand,

        /// <summary>
        /// Regex.ctor and Regex.IsMatch (static and instance).
        /// </summary>
        Regex,

        /// <summary>
        /// All DirectoryEntry ctors.
        /// </summary>
        Ldap,

        /// <summary>
        /// Redirect methods in HttpResponse class.
        /// </summary>
        Redirect,

        /// <summary>
        /// XPath compiler.
        /// </summary>
        XPath,

        /// <summary>
        /// Methods that assign XmlDocument.XmlResolver = null.
        /// </summary>
        Xml,

        /// <summary>
        /// Methods that parse Xaml string.
        /// </summary>
        Xaml,

        /// <summary>
        /// Methods that may be unsafe AddFromFile in ZipArchive and ZipFileExtensions.ExtractToFile.
        /// </summary>
        ZipSlip,

        /// <summary>
        /// Methods that may be using a hardcoded encryption key.
        /// </summary>
        HardcodedEncryptionKey,

        /// <summary>
        /// Methods that may be using a hardcoded certificate.
        /// </summary>
        HardcodedCertificate
    }
}
