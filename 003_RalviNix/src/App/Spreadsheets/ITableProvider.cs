/*
 * Contract that supplies one data table and a separate sequence of name strings.
 */
using System.Collections.Generic;
using System.Data;
namespace App.Spreadsheets
{
    internal interface ITableProvider
    {
        DataTable GetTable();

        IEnumerable<string> GetNames();
    }
}
