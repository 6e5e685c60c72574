/*
 * Builds an .xlsx workbook from a DataTable supplied by an ITableProvider, writes it to a path,
 * and can then open the file. Save fetches the table and creates the package. CreateParts then
 * turns the table and the provider's header names into sheet rows and adds the workbook, styles
 * and worksheet parts. The workbook's single sheet entry and the worksheet part are linked by a
 * relationship id that both get from the same Do() call. Cells carry style indices 1 and 2, which
 * are positions in the cell-format list built in GenerateStylesPartContent, so the two places must
 * change together. Header names and data values are paired only by column position.
 */
using System.Data;
using System.Diagnostics;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

#pragma warning disable 8618
#pragma warning disable CS8625
namespace App.Spreadsheets
{
    /// <summary>
    /// Its only state is the provider. Each Save call asks the provider for a new table and header
    /// names and rebuilds every part from them.
    /// </summary>
    internal class SpreadsheetExporter
    {
        /// <summary>
        /// Supplies the rows through GetTable in Save and the header texts through GetNames in
        /// CreateHeaderRow.
        /// </summary>
        private readonly ITableProvider tableProvider;

        /// <summary>
        /// Stores the provider as given, with no check; a null provider would fail with a
        /// NullReferenceException on the first Save.
        /// </summary>
        public SpreadsheetExporter(ITableProvider provider)
        {
            tableProvider = provider;
        }
        /// <summary>
        /// Writes the workbook to path; open defaults to true, so callers must pass false to only
        /// write the file.
        /// </summary>
        public void Save(string path, bool open = true)
        {
            System.Data.DataTable table = tableProvider.GetTable();

            // Disposing the SpreadsheetDocument at the end of this block saves and closes the
            // package. The file is therefore complete and released before Process.Start below
            // tries to open it.
            using (DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                this.CreateParts(document, table);
            }
            // With open set to false, the method returns once the file has been written.
            if (open)
            {
                System.Diagnostics.Process.Start(path);
            }
        }
        /// <summary>
        /// Builds the sheet rows before any part exists, then adds parts in a fixed order. The
        /// workbook part must exist before its child parts can be added to it. The worksheet's
        /// relationship id comes from the same Do() call that GenerateWorkbookPartContent uses for
        /// the sheet's Id.
        /// </summary>
        private void CreateParts(DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, System.Data.DataTable table)
        {
            // All DataRow and header conversion happens here, so the worksheet part later only
            // wraps the finished SheetData.
            DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData = this.CreateSheetData(table);
            DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart = document.AddWorkbookPart();
            this.GenerateWorkbookPartContent(workbookPart);
            // The styles part gets its relationship id from DO(), a different call from the
            // worksheet's Do(), so the two parts get separate ids.
            DocumentFormat.OpenXml.Packaging.WorkbookStylesPart stylesPart = workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorkbookStylesPart>(ea.CoordinateFormat.DO());
            this.GenerateStylesPartContent(stylesPart);
            // This id has to equal sheet.Id set in GenerateWorkbookPartContent; if the two differ,
            // the workbook's sheet entry no longer points at this part.
            DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart = workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>(ea.CoordinateFormat.Do());
            this.GenerateWorksheetPartContent(worksheetPart, sheetData);
        }
        /// <summary>
        /// Builds a stylesheet in which every list position acts as an id. Fonts: 0 regular, 1
        /// bold. Fills: 0 none, 1 gray125. Borders: 0 empty, 1 thin. Cell formats: 0 plain, 1
        /// bordered, 2 bold and bordered. CreateRow and CreateHeaderRow refer to those cell-format
        /// positions.
        /// </summary>
        private void GenerateStylesPartContent(DocumentFormat.OpenXml.Packaging.WorkbookStylesPart stylesPart)
        {
            DocumentFormat.OpenXml.Spreadsheet.Stylesheet stylesheetElement = new DocumentFormat.OpenXml.Spreadsheet.Stylesheet();
            // The ignorable prefix set here is the one declared two lines below with DP(), so the
            // markup-compatibility attribute names a prefix the element actually declares.
            stylesheetElement.MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes
            {
                Ignorable = ea.CoordinateFormat.DP()
            };
            DocumentFormat.OpenXml.Spreadsheet.Stylesheet stylesheet = stylesheetElement;

            stylesheet.AddNamespaceDeclaration(ea.CoordinateFormat.Dp(), ea.CoordinateFormat.DQ());
            stylesheet.AddNamespaceDeclaration(ea.CoordinateFormat.DP(), ea.CoordinateFormat.Dq());
            // The Count values in this method are literals, not computed; adding or removing a
            // font, fill, border or format means updating its Count to match.
            DocumentFormat.OpenXml.Spreadsheet.Fonts fonts = new DocumentFormat.OpenXml.Spreadsheet.Fonts
            {
                Count = 2u,
                KnownFonts = true
            };
            // Font 0: 11 pt, theme colour 1, name from DR(), family 2 and the minor scheme. Cell
            // formats 0 and 1 use it.
            DocumentFormat.OpenXml.Spreadsheet.Font regularFont = new DocumentFormat.OpenXml.Spreadsheet.Font();
            DocumentFormat.OpenXml.Spreadsheet.FontSize regularFontSize = new DocumentFormat.OpenXml.Spreadsheet.FontSize
            {
                Val = 11.0
            };
            DocumentFormat.OpenXml.Spreadsheet.Color regularFontColor = new DocumentFormat.OpenXml.Spreadsheet.Color();
            regularFontColor.Theme = 1u;
            DocumentFormat.OpenXml.Spreadsheet.Color regularColor = regularFontColor;
            DocumentFormat.OpenXml.Spreadsheet.FontName regularFontName = new DocumentFormat.OpenXml.Spreadsheet.FontName
            {
                Val = ea.CoordinateFormat.DR()
            };
            DocumentFormat.OpenXml.Spreadsheet.FontFamilyNumbering regularFontFamily = new DocumentFormat.OpenXml.Spreadsheet.FontFamilyNumbering
            {
                Val = 2
            };
            DocumentFormat.OpenXml.Spreadsheet.FontScheme regularFontScheme = new DocumentFormat.OpenXml.Spreadsheet.FontScheme
            {
                Val = DocumentFormat.OpenXml.Spreadsheet.FontSchemeValues.Minor
            };
            regularFont.Append(regularFontSize);
            regularFont.Append(regularColor);
            regularFont.Append(regularFontName);
            regularFont.Append(regularFontFamily);
            regularFont.Append(regularFontScheme);
            // Font 1 repeats font 0 and adds the leading Bold element; only cell format 2, the
            // header format, uses it.
            DocumentFormat.OpenXml.Spreadsheet.Font boldFont = new DocumentFormat.OpenXml.Spreadsheet.Font();
            DocumentFormat.OpenXml.Spreadsheet.Bold bold = new DocumentFormat.OpenXml.Spreadsheet.Bold();
            DocumentFormat.OpenXml.Spreadsheet.FontSize boldFontSize = new DocumentFormat.OpenXml.Spreadsheet.FontSize
            {
                Val = 11.0
            };
            DocumentFormat.OpenXml.Spreadsheet.Color boldFontColor = new DocumentFormat.OpenXml.Spreadsheet.Color();
            boldFontColor.Theme = 1u;
            DocumentFormat.OpenXml.Spreadsheet.Color boldColor = boldFontColor;
            DocumentFormat.OpenXml.Spreadsheet.FontName boldFontName = new DocumentFormat.OpenXml.Spreadsheet.FontName
            {
                Val = ea.CoordinateFormat.DR()
            };
            DocumentFormat.OpenXml.Spreadsheet.FontFamilyNumbering boldFontFamily = new DocumentFormat.OpenXml.Spreadsheet.FontFamilyNumbering
            {
                Val = 2
            };
            DocumentFormat.OpenXml.Spreadsheet.FontScheme boldFontScheme = new DocumentFormat.OpenXml.Spreadsheet.FontScheme
            {
                Val = DocumentFormat.OpenXml.Spreadsheet.FontSchemeValues.Minor
            };
            boldFont.Append(bold);
            boldFont.Append(boldFontSize);
            boldFont.Append(boldColor);
            boldFont.Append(boldFontName);
            boldFont.Append(boldFontFamily);
            boldFont.Append(boldFontScheme);
            fonts.Append(regularFont);
            fonts.Append(boldFont);
            // Two fills, none at index 0 and gray125 at index 1; every cell format here uses fill
            // 0, so the gray fill never reaches a cell.
            DocumentFormat.OpenXml.Spreadsheet.Fills fills = new DocumentFormat.OpenXml.Spreadsheet.Fills
            {
                Count = 2u
            };
            DocumentFormat.OpenXml.Spreadsheet.Fill noneFill = new DocumentFormat.OpenXml.Spreadsheet.Fill();
            DocumentFormat.OpenXml.Spreadsheet.PatternFill nonePatternFill = new DocumentFormat.OpenXml.Spreadsheet.PatternFill
            {
                PatternType = DocumentFormat.OpenXml.Spreadsheet.PatternValues.None
            };
            noneFill.Append(nonePatternFill);
            DocumentFormat.OpenXml.Spreadsheet.Fill grayFill = new DocumentFormat.OpenXml.Spreadsheet.Fill();
            DocumentFormat.OpenXml.Spreadsheet.PatternFill grayPatternFill = new DocumentFormat.OpenXml.Spreadsheet.PatternFill
            {
                PatternType = DocumentFormat.OpenXml.Spreadsheet.PatternValues.Gray125
            };
            grayFill.Append(grayPatternFill);
            fills.Append(noneFill);
            fills.Append(grayFill);
            // Border 0 has empty left, right, top, bottom and diagonal elements; border 1 sets a
            // thin style on the four sides and leaves the diagonal empty.
            DocumentFormat.OpenXml.Spreadsheet.Borders borders = new DocumentFormat.OpenXml.Spreadsheet.Borders
            {
                Count = 2u
            };
            DocumentFormat.OpenXml.Spreadsheet.Border emptyBorder = new DocumentFormat.OpenXml.Spreadsheet.Border();
            DocumentFormat.OpenXml.Spreadsheet.LeftBorder emptyLeft = new DocumentFormat.OpenXml.Spreadsheet.LeftBorder();
            DocumentFormat.OpenXml.Spreadsheet.RightBorder emptyRight = new DocumentFormat.OpenXml.Spreadsheet.RightBorder();
            DocumentFormat.OpenXml.Spreadsheet.TopBorder emptyTop = new DocumentFormat.OpenXml.Spreadsheet.TopBorder();
            DocumentFormat.OpenXml.Spreadsheet.BottomBorder emptyBottom = new DocumentFormat.OpenXml.Spreadsheet.BottomBorder();
            DocumentFormat.OpenXml.Spreadsheet.DiagonalBorder emptyDiagonal = new DocumentFormat.OpenXml.Spreadsheet.DiagonalBorder();
            emptyBorder.Append(emptyLeft);
            emptyBorder.Append(emptyRight);
            emptyBorder.Append(emptyTop);
            emptyBorder.Append(emptyBottom);
            emptyBorder.Append(emptyDiagonal);
            // Each of the four sides below gets its own Color element, because one element
            // instance cannot be appended under two parents.
            DocumentFormat.OpenXml.Spreadsheet.Border thinBorder = new DocumentFormat.OpenXml.Spreadsheet.Border();
            DocumentFormat.OpenXml.Spreadsheet.LeftBorder thinLeftBorder = new DocumentFormat.OpenXml.Spreadsheet.LeftBorder();
            thinLeftBorder.Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin;
            DocumentFormat.OpenXml.Spreadsheet.LeftBorder thinLeft = thinLeftBorder;
            DocumentFormat.OpenXml.Spreadsheet.Color thinLeftColorElement = new DocumentFormat.OpenXml.Spreadsheet.Color();
            thinLeftColorElement.Indexed = 64u;
            DocumentFormat.OpenXml.Spreadsheet.Color thinLeftColor = thinLeftColorElement;

            thinLeft.Append(thinLeftColor);
            DocumentFormat.OpenXml.Spreadsheet.RightBorder thinRightBorder = new DocumentFormat.OpenXml.Spreadsheet.RightBorder();
            thinRightBorder.Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin;
            DocumentFormat.OpenXml.Spreadsheet.RightBorder thinRight = thinRightBorder;
            DocumentFormat.OpenXml.Spreadsheet.Color thinRightColorElement = new DocumentFormat.OpenXml.Spreadsheet.Color();
            thinRightColorElement.Indexed = 64u;
            DocumentFormat.OpenXml.Spreadsheet.Color thinRightColor = thinRightColorElement;

            thinRight.Append(thinRightColor);
            DocumentFormat.OpenXml.Spreadsheet.TopBorder thinTopBorder = new DocumentFormat.OpenXml.Spreadsheet.TopBorder();
            thinTopBorder.Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin;
            DocumentFormat.OpenXml.Spreadsheet.TopBorder thinTop = thinTopBorder;
            DocumentFormat.OpenXml.Spreadsheet.Color thinTopColorElement = new DocumentFormat.OpenXml.Spreadsheet.Color();
            thinTopColorElement.Indexed = 64u;
            DocumentFormat.OpenXml.Spreadsheet.Color thinTopColor = thinTopColorElement;

            thinTop.Append(thinTopColor);
            DocumentFormat.OpenXml.Spreadsheet.BottomBorder thinBottomBorder = new DocumentFormat.OpenXml.Spreadsheet.BottomBorder();
            thinBottomBorder.Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin;
            DocumentFormat.OpenXml.Spreadsheet.BottomBorder thinBottom = thinBottomBorder;
            DocumentFormat.OpenXml.Spreadsheet.Color thinBottomColorElement = new DocumentFormat.OpenXml.Spreadsheet.Color();
            thinBottomColorElement.Indexed = 64u;
            DocumentFormat.OpenXml.Spreadsheet.Color thinBottomColor = thinBottomColorElement;

            thinBottom.Append(thinBottomColor);
            DocumentFormat.OpenXml.Spreadsheet.DiagonalBorder thinDiagonal = new DocumentFormat.OpenXml.Spreadsheet.DiagonalBorder();
            thinBorder.Append(thinLeft);
            thinBorder.Append(thinRight);
            thinBorder.Append(thinTop);
            thinBorder.Append(thinBottom);
            thinBorder.Append(thinDiagonal);
            borders.Append(emptyBorder);
            borders.Append(thinBorder);
            // The single master format, 0, points at font, fill and border 0; every cell format
            // below refers back to it through FormatId 0.
            DocumentFormat.OpenXml.Spreadsheet.CellStyleFormats cellStyleFormats = new DocumentFormat.OpenXml.Spreadsheet.CellStyleFormats
            {
                Count = 1u
            };
            DocumentFormat.OpenXml.Spreadsheet.CellFormat defaultStyleFormat = new DocumentFormat.OpenXml.Spreadsheet.CellFormat
            {
                NumberFormatId = 0u,
                FontId = 0u,
                FillId = 0u,
                BorderId = 0u
            };
            cellStyleFormats.Append(defaultStyleFormat);
            // Cell format positions match the styleIndex values that CreateCell writes. Data cells
            // use 1 (thin border, regular font) and header cells use 2 (thin border, bold font);
            // format 0 is not used by this class.
            DocumentFormat.OpenXml.Spreadsheet.CellFormats cellFormats = new DocumentFormat.OpenXml.Spreadsheet.CellFormats
            {
                Count = 3u
            };
            DocumentFormat.OpenXml.Spreadsheet.CellFormat defaultCellFormat = new DocumentFormat.OpenXml.Spreadsheet.CellFormat
            {
                NumberFormatId = 0u,
                FontId = 0u,
                FillId = 0u,
                BorderId = 0u,
                FormatId = 0u
            };
            // ApplyBorder marks the border as coming from this format rather than the master
            // format, which uses border 0.
            DocumentFormat.OpenXml.Spreadsheet.CellFormat borderedCellFormat = new DocumentFormat.OpenXml.Spreadsheet.CellFormat
            {
                NumberFormatId = 0u,
                FontId = 0u,
                FillId = 0u,
                BorderId = 1u,
                FormatId = 0u,
                ApplyBorder = true
            };
            // Sets both ApplyFont and ApplyBorder, because this format differs from the master
            // format in font and in border.
            DocumentFormat.OpenXml.Spreadsheet.CellFormat boldBorderedCellFormat = new DocumentFormat.OpenXml.Spreadsheet.CellFormat
            {
                NumberFormatId = 0u,
                FontId = 1u,
                FillId = 0u,
                BorderId = 1u,
                FormatId = 0u,
                ApplyFont = true,
                ApplyBorder = true
            };
            cellFormats.Append(defaultCellFormat);
            cellFormats.Append(borderedCellFormat);
            cellFormats.Append(boldBorderedCellFormat);
            DocumentFormat.OpenXml.Spreadsheet.CellStyles cellStyles = new DocumentFormat.OpenXml.Spreadsheet.CellStyles
            {
                Count = 1u
            };
            // The single named cell style is tied to master format 0, with BuiltinId 0 and its
            // name taken from Dr().
            DocumentFormat.OpenXml.Spreadsheet.CellStyle normalCellStyle = new DocumentFormat.OpenXml.Spreadsheet.CellStyle
            {
                Name = ea.CoordinateFormat.Dr(),
                FormatId = 0u,
                BuiltinId = 0u
            };
            cellStyles.Append(normalCellStyle);
            // Empty differential formats and table styles are still written, each with Count 0,
            // and the table style list carries only its default names.
            DocumentFormat.OpenXml.Spreadsheet.DifferentialFormats differentialFormats = new DocumentFormat.OpenXml.Spreadsheet.DifferentialFormats
            {
                Count = 0u
            };
            DocumentFormat.OpenXml.Spreadsheet.TableStyles tableStyles = new DocumentFormat.OpenXml.Spreadsheet.TableStyles
            {
                Count = 0u,
                DefaultTableStyle = ea.CoordinateFormat.DS(),
                DefaultPivotStyle = ea.CoordinateFormat.Ds()
            };
            // Each extension declares its own namespace on the extension element and carries only
            // a default style name: slicer styles in the first, timeline styles in the second.
            DocumentFormat.OpenXml.Spreadsheet.StylesheetExtensionList extensionList = new DocumentFormat.OpenXml.Spreadsheet.StylesheetExtensionList();
            DocumentFormat.OpenXml.Spreadsheet.StylesheetExtension slicerExtension = new DocumentFormat.OpenXml.Spreadsheet.StylesheetExtension
            {
                Uri = ea.CoordinateFormat.DT()
            };
            slicerExtension.AddNamespaceDeclaration(ea.CoordinateFormat.Dt(), ea.CoordinateFormat.DU());
            DocumentFormat.OpenXml.Office2010.Excel.SlicerStyles slicerStyles = new DocumentFormat.OpenXml.Office2010.Excel.SlicerStyles
            {
                DefaultSlicerStyle = ea.CoordinateFormat.Du()
            };
            slicerExtension.Append(slicerStyles);
            DocumentFormat.OpenXml.Spreadsheet.StylesheetExtension timelineExtension = new DocumentFormat.OpenXml.Spreadsheet.StylesheetExtension
            {
                Uri = ea.CoordinateFormat.DV()
            };
            timelineExtension.AddNamespaceDeclaration(ea.CoordinateFormat.Dv(), ea.CoordinateFormat.DW());
            DocumentFormat.OpenXml.Office2013.Excel.TimelineStyles timelineStyles = new DocumentFormat.OpenXml.Office2013.Excel.TimelineStyles
            {
                DefaultTimelineStyle = ea.CoordinateFormat.Dw()
            };
            timelineExtension.Append(timelineStyles);
            extensionList.Append(slicerExtension);
            extensionList.Append(timelineExtension);
            // The children are appended in the order the SpreadsheetML stylesheet schema sequence
            // requires: fonts, fills, borders, cellStyleXfs, cellXfs, cellStyles, dxfs,
            // tableStyles, extLst. Reordering them can produce a file that fails schema
            // validation.
            stylesheet.Append(fonts);
            stylesheet.Append(fills);
            stylesheet.Append(borders);
            stylesheet.Append(cellStyleFormats);
            stylesheet.Append(cellFormats);
            stylesheet.Append(cellStyles);
            stylesheet.Append(differentialFormats);
            stylesheet.Append(tableStyles);
            stylesheet.Append(extensionList);
            // Assigning the Stylesheet attaches the tree to the part; it is serialized when the
            // document is disposed in Save.
            stylesPart.Stylesheet = stylesheet;
        }
        /// <summary>
        /// Wraps the prepared SheetData in a Worksheet with namespace declarations, a dimension,
        /// one sheet view, default row properties and page margins. The dimension, active cell and
        /// selection range all use the fixed value from DY() and are not computed from the number
        /// of rows or columns.
        /// </summary>
        private void GenerateWorksheetPartContent(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData)
        {
            DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheetElement = new DocumentFormat.OpenXml.Spreadsheet.Worksheet();
            worksheetElement.MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes
            {
                Ignorable = ea.CoordinateFormat.DP()
            };
            DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet = worksheetElement;
            // Declares three prefixes; the DP and Dp pairs are the same ones declared on the
            // stylesheet, and DP is also named as ignorable above.
            worksheet.AddNamespaceDeclaration(ea.CoordinateFormat.DX(), ea.CoordinateFormat.Dx());
            worksheet.AddNamespaceDeclaration(ea.CoordinateFormat.Dp(), ea.CoordinateFormat.DQ());
            worksheet.AddNamespaceDeclaration(ea.CoordinateFormat.DP(), ea.CoordinateFormat.Dq());
            DocumentFormat.OpenXml.Spreadsheet.SheetDimension dimension = new DocumentFormat.OpenXml.Spreadsheet.SheetDimension
            {
                Reference = ea.CoordinateFormat.DY()
            };
            DocumentFormat.OpenXml.Spreadsheet.SheetViews sheetViews = new DocumentFormat.OpenXml.Spreadsheet.SheetViews();
            // TabSelected makes this the selected sheet tab; WorkbookViewId 0 refers to the first
            // workbook view.
            DocumentFormat.OpenXml.Spreadsheet.SheetView sheetView = new DocumentFormat.OpenXml.Spreadsheet.SheetView
            {
                TabSelected = true,
                WorkbookViewId = 0u
            };
            DocumentFormat.OpenXml.Spreadsheet.Selection selectionElement;
            // selection and selectionElement refer to the same Selection object; the active cell
            // and the selection list below are both set from DY().
            DocumentFormat.OpenXml.Spreadsheet.Selection selection = (selectionElement = new DocumentFormat.OpenXml.Spreadsheet.Selection
            {
                ActiveCell = ea.CoordinateFormat.DY()
            });
            // The selection list is a ListValue, so it is filled by setting InnerText, which
            // splits the string into list items.
            DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue> references = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>();
            ((DocumentFormat.OpenXml.OpenXmlSimpleType)references).InnerText = ea.CoordinateFormat.DY();
            selection.SequenceOfReferences = references;
            DocumentFormat.OpenXml.Spreadsheet.Selection activeSelection = selectionElement;
            sheetView.Append(activeSelection);
            sheetViews.Append(sheetView);
            // Rows default to 15 points high, with a DyDescent of 0.25.
            DocumentFormat.OpenXml.Spreadsheet.SheetFormatProperties formatProperties = new DocumentFormat.OpenXml.Spreadsheet.SheetFormatProperties
            {
                DefaultRowHeight = 15.0,
                DyDescent = 0.25
            };
            // Margins are in inches, as SpreadsheetML page margins are: 0.7 left and right, 0.75
            // top and bottom, 0.3 for header and footer.
            DocumentFormat.OpenXml.Spreadsheet.PageMargins pageMargins = new DocumentFormat.OpenXml.Spreadsheet.PageMargins
            {
                Left = 0.7,
                Right = 0.7,
                Top = 0.75,
                Bottom = 0.75,
                Header = 0.3,
                Footer = 0.3
            };
            // Appended in the schema's worksheet order: dimension, sheetViews, sheetFormatPr,
            // sheetData, pageMargins. The row data must stay between the format properties and the
            // margins.
            worksheet.Append(dimension);
            worksheet.Append(sheetViews);
            worksheet.Append(formatProperties);
            worksheet.Append(sheetData);
            worksheet.Append(pageMargins);
            worksheetPart.Worksheet = worksheet;
        }
        /// <summary>
        /// Builds a workbook holding exactly one sheet entry: name from Dy(), SheetId 1, and
        /// relationship Id from Do(). That Id is the same one CreateParts gives the worksheet part,
        /// which is how this entry finds its rows.
        /// </summary>
        private void GenerateWorkbookPartContent(DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart)
        {
            DocumentFormat.OpenXml.Spreadsheet.Workbook workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
            DocumentFormat.OpenXml.Spreadsheet.Sheets sheets = new DocumentFormat.OpenXml.Spreadsheet.Sheets();
            DocumentFormat.OpenXml.Spreadsheet.Sheets sheetsTarget = sheets;
            // A one-slot array filled at index 0 and passed to Append, which amounts to appending
            // the single sheet.
            DocumentFormat.OpenXml.OpenXmlElement[] sheetArray = new DocumentFormat.OpenXml.OpenXmlElement[1];
            DocumentFormat.OpenXml.OpenXmlElement[] sheetSlots = sheetArray;
            int sheetIndex = 0;
            DocumentFormat.OpenXml.Spreadsheet.Sheet sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet();
            sheet.Name = ea.CoordinateFormat.Dy();
            sheet.SheetId = 1u;
            sheet.Id = ea.CoordinateFormat.Do();
            sheetSlots[sheetIndex] = sheet;
            sheetsTarget.Append(sheetArray);
            DocumentFormat.OpenXml.Spreadsheet.Workbook workbookTarget = workbook;
            // In the same way, the Sheets element becomes the workbook's only child through a
            // one-element array.
            DocumentFormat.OpenXml.OpenXmlElement[] workbookChildren = new DocumentFormat.OpenXml.OpenXmlElement[1];
            workbookChildren[0] = sheets;
            workbookTarget.Append(workbookChildren);
            workbookPart.Workbook = workbook;
        }
        /// <summary>
        /// The header row always comes first, then one row per DataRow in the table's row order. An
        /// empty table yields a sheet with only the header row. Rows and cells carry no RowIndex or
        /// CellReference, so their positions follow purely from append order.
        /// </summary>
        private DocumentFormat.OpenXml.Spreadsheet.SheetData CreateSheetData(System.Data.DataTable table)
        {
            DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData = new DocumentFormat.OpenXml.Spreadsheet.SheetData();
            sheetData.Append(this.CreateHeaderRow());

            foreach (System.Data.DataRow dataRow in table.Rows)
            {
                DocumentFormat.OpenXml.Spreadsheet.Row row = this.CreateRow(dataRow);
                sheetData.Append(row);
            }
            return sheetData;
        }
        /// <summary>
        /// Makes one cell per ItemArray entry, in column order, each with style 1 (thin border).
        /// For example, the items 42, "abc" and DBNull become a Number cell "42", a String cell
        /// "abc" and a String cell with empty text, because DBNull.ToString() returns an empty
        /// string.
        /// </summary>
        private DocumentFormat.OpenXml.Spreadsheet.Row CreateRow(System.Data.DataRow dataRow)
        {
            DocumentFormat.OpenXml.Spreadsheet.Row row = new DocumentFormat.OpenXml.Spreadsheet.Row();

            foreach (object item in dataRow.ItemArray)
            {
                // The ?? only covers a ToString override that returns null; each value is turned
                // into text here and CreateCell decides afterwards whether that text is numeric.
                DocumentFormat.OpenXml.Spreadsheet.Cell cell = this.CreateCell(item.ToString() ?? string.Empty, 1u);
                row.Append(cell);
            }
            return row;
        }
        /// <summary>
        /// Uses the provider's names rather than the table's column names, with style 2 (bold, thin
        /// border). If the provider returns more or fewer names than the table has columns, the
        /// header row simply has a different cell count.
        /// </summary>
        private DocumentFormat.OpenXml.Spreadsheet.Row CreateHeaderRow()
        {
            DocumentFormat.OpenXml.Spreadsheet.Row row = new DocumentFormat.OpenXml.Spreadsheet.Row();

            foreach (string name in tableProvider.GetNames())
            {
                DocumentFormat.OpenXml.Spreadsheet.Cell cell = this.CreateCell(name, 2u);
                row.Append(cell);
            }
            return row;
        }
        /// <summary>
        /// Picks the Number or String data type from the text and writes the text directly into the
        /// cell, since no shared string part is created. styleIndex defaults to 1, the bordered
        /// data format. For example, "42" passes int.TryParse and is written unchanged as a Number
        /// cell.
        /// </summary>
        private DocumentFormat.OpenXml.Spreadsheet.Cell CreateCell(string text, uint styleIndex = 1u)
        {
            DocumentFormat.OpenXml.Spreadsheet.CellValues dataType;
            int intValue;
            double doubleValue;
            // A cell is a number when the text parses as an int or as an invariant-culture double,
            // or as a current-culture double (the export formats its numbers so), which is then
            // written in invariant form: "3.5" and "1e3" become Number cells, and so does "3,5"
            // where the comma is the decimal separator; elsewhere "3,5" stays a String because
            // NumberStyles.Float allows no group separators. An empty string parses as neither and
            // becomes a String cell.
            dataType = int.TryParse(text, out intValue) || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue) ? DocumentFormat.OpenXml.Spreadsheet.CellValues.Number : DocumentFormat.OpenXml.Spreadsheet.CellValues.String;
            // Runs only when both earlier parses failed. Here the text is replaced by the parsed
            // double in invariant form, so "2,25" under a comma-decimal culture is stored as
            // "2.25", while numbers found by the earlier tests keep their original text.
            if (dataType == DocumentFormat.OpenXml.Spreadsheet.CellValues.String && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleValue))
            {
                text = doubleValue.ToString(CultureInfo.InvariantCulture);
                dataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number;
            }
            DocumentFormat.OpenXml.Spreadsheet.Cell cell = new DocumentFormat.OpenXml.Spreadsheet.Cell();
            // styleIndex is a position in the stylesheet's cellFormats list, so only 0, 1 and 2
            // refer to formats that exist.
            cell.StyleIndex = styleIndex;
            cell.DataType = dataType;
            // The text, possibly rewritten above, becomes the cell value as is; a Number cell
            // keeps it in invariant form.
            cell.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(text);
            return cell;
        }
    }
}
