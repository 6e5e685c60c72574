namespace RalviNix.SmartAnnotation.Enums_and_Id_s
{
    /// <summary>
    /// Texts of the developer tools commands (capital texts, element tag creation).
    /// </summary>
    public static class GlobalStrings
    {
        public static class TextResources
        {
            public static string CapitalTextsNoTextNotes() => "The model has no text notes.";

            public static string CapitalTextsNothingToChange() => "All text notes are already in capitals.";

            public static string CapitalTextsTransactionName() => "Capitalize Texts";

            public static string TagCreationDialogTitle() => "Create Element Tag";

            public static string TagCreationDialogText() => "Pick a wall to tag.";

            public static string TagCreationPickPrompt() => "Pick a wall";

            public static string TagCreationErrorTitle() => "Create Element Tag";

            public static string TagCreationErrorText() => "The picked element is not a wall.";

            public static string TagCreationTransactionName() => "Create Element Tag";
        }
    }
}
