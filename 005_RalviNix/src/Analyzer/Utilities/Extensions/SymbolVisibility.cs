namespace Analyzer.Utilities.Extensions
{
    internal enum SymbolVisibility
    {
        Public,
        Internal,
        Private,
        /// <summary>
        /// Friend has the same value as Internal, so the two cannot be told apart at runtime.
        /// </summary>
        Friend = Internal // Friend is a VB construct, Internal is a C# construct.
    }
}
