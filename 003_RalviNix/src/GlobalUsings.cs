global using GraphExtensions = App.Spreadsheets.GraphExtensions;
