using System;
using System.Collections.Generic;
using System.Linq;

using Apitron.PDF.Kit.FixedLayout.Resources;
using Microsoft.Extensions.Logging;

using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;

using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Apitron.PDF.Kit.Styles.Appearance;

using Image = Apitron.PDF.Kit.FlowLayout.Content.Image;

namespace Zalvalix.Service.PdfExport.Pdf.Tables
{
    /// <summary>
    /// Base class for all tables factory. It handles the creation of all the generic aspect of data in grid tables (headers, items...etc)
    /// </summary>
    internal class TableFactoryBase
    {
        private readonly Dictionary<string, string> _itemSymbolByType;
        private readonly IBasicTextLocalization _textLocalization;
        private readonly IBasicNumberLocalization _numberLocalization;

        private readonly List<string> _listOfIconsAdded = new List<string>();
        private readonly ResourceManager _resourceManager;
        private readonly ILogger _logger;

        protected readonly string EmptyString = string.Empty;
        protected readonly string NoEntryNeededString = "-";
        
        /// <summary>
        /// Constructor
        /// </summary>
        public TableFactoryBase(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, ResourceManager resourceManager, Dictionary<string, string> itemSymbolByType, ILogger logger)
        {
            _textLocalization = textLocalization;
            _numberLocalization = numberLocalization;
            _resourceManager = resourceManager;
            _itemSymbolByType = itemSymbolByType;
            _logger = logger;
        }

        #region properties

        protected Dictionary<string, string> ItemSymbolByType => _itemSymbolByType;

        protected IBasicNumberLocalization NumberLocalization => _numberLocalization;

        protected IBasicTextLocalization TextLocalization => _textLocalization;

        protected ResourceManager ResourceManager => _resourceManager;
        #endregion

        protected virtual Grid InitializeGrid()
        {
            // Five fixed column widths: type icon, name, two value columns, and an Auto-width
            // description column. The row builders and the separators with ColSpan 5 rely on this
            // count.
            Grid table = new Grid(Length.FromCentimeters(3), Length.FromCentimeters(3.5), Length.FromCentimeters(2.8), Length.FromCentimeters(2.8), Length.Auto)
            {
                Class = "GridStyle"
            };
            return table;
        }

        /// <summary>
        /// Adds header to tabel
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="textKeyValue1">First value column title</param>
        /// <param name="textKeyValue2">Second value column title</param>
        protected void AddHeader(Grid table, string textKeyValue1, string textKeyValue2)
        {
            CreateHeader(table, "export.pdf.type", "export.pdf.name", textKeyValue1, textKeyValue2);
        }
        
        /// <summary>
        /// Adds table header
        /// </summary>
        protected virtual void AddHeader(Grid table, string textKeyValue1, string textKeyValue2, string textKeyDescription)
        {
            CreateHeader(table, "export.pdf.type", "export.pdf.name", textKeyValue1, textKeyValue2, textKeyDescription);
        }
        
        /// <summary>
        /// Adds header to table
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="typeKey">Column type title</param>
        /// <param name="nameKey">Column name title</param>
        /// <param name="textKeyValue1">First value column title</param>
        /// <param name="textKeyValue2">Second value column title</param>
        protected void CreateHeader(Grid table, string typeKey, string nameKey, string textKeyValue1, string textKeyValue2)
        {
            table.Add(new GridRow
            {
                GetGridHeaderCellSection(typeKey),
                GetGridHeaderCellSection(nameKey),
                GetGridHeaderCellSection(textKeyValue1),
                GetGridHeaderCellSection(textKeyValue2, 2)
            });
        }

        /// <summary>
        /// Adds header to table
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="typeKey">Column type title</param>
        /// <param name="nameKey">Column name title</param>
        /// <param name="textKeyValue1">First value column title</param>
        /// <param name="textKeyValue2">Second value column title</param>
        /// <param name="textKeyDescription">Description column title</param>
        protected void CreateHeader(Grid table, string typeKey, string nameKey, string textKeyValue1, string textKeyValue2, string textKeyDescription)
        {
            table.Add(new GridRow
            {
                GetGridHeaderCellSection(typeKey),
                GetGridHeaderCellSection(nameKey),
                GetGridHeaderCellSection(textKeyValue1),
                GetGridHeaderCellSection(textKeyValue2),
                GetGridHeaderCellSection(textKeyDescription)
            });
        }
        
        /// <summary>
        /// Creates table header
        /// </summary>
        protected void CreateHeader(Grid table, string typeKey, string nameKey, string textKeyValue1, string textKeyValue2,
            string textKeyValue3, string textKeyDescription)
        {
            // Six header cells. This must be paired with a grid that has six columns and with the
            // six-cell AddRow.
            table.Add(new GridRow
            {
                GetGridHeaderCellSection(typeKey),
                GetGridHeaderCellSection(nameKey),
                GetGridHeaderCellSection(textKeyValue1),
                GetGridHeaderCellSection(textKeyValue2),
                GetGridHeaderCellSection(textKeyValue3),
                GetGridHeaderCellSection(textKeyDescription)
            });
        }
        
        /// <summary>
        /// Adds measuring value as localized row
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="iconKey">Icon GdeSymbol name</param>
        /// <param name="textKey">Name section text key</param>
        /// <param name="value">Value of the target value (distance, diagonal, height, class etc)</param>
        /// <param name="type">Measure type</param>
        protected virtual void AddLocalizedRow(Grid table, string iconKey, string textKey, double value, MeasureType type)
        {
            var formattedValue = GetLocalizedValue(value, type);

            // The second value column is filled with a dash, because only one measurement is shown
            // in this row.
            AddLocalizedRow(table, iconKey, textKey, formattedValue, NoEntryNeededString);
        }

        /// <summary>
        /// Returns a double value in the format of the corresponding unit (length) metric from the settings
        /// </summary>
        protected string GetLocalizedLength(double value)
        {
            return GetLocalizedValue(value, MeasureType.Length);
        }

        /// <summary>
        /// Returns a double value in the format of the corresponding unit (area) metric from the settings
        /// </summary>
        protected string GetLocalizedArea(double value)
        {
            return GetLocalizedValue(value, MeasureType.Area);
        }

        /// <summary>
        /// Returns a double value in the format of the corresponding unit metric from the <see cref="IBasicNumberLocalization"/>
        /// </summary>
        protected string GetLocalizedValue(double value, MeasureType type)
        {
            // NaN and values whose magnitude is below double.Epsilon count as "no value" and
            // render as a dash. Only exact zero and subnormal values fall below Epsilon, so a
            // small but real value such as 0.0001 is still formatted.
            if (double.IsNaN(value) || Math.Abs(value) < double.Epsilon)
            {
                return NoEntryNeededString;
            }

            return NumberLocalization.GetText(value, type);
        }

        /// <summary>
        /// Adds a row, localizing the upper row value
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="iconKey">Icon GdeSymbol name</param>
        /// <param name="textKey">Name section text key</param>
        /// <param name="value">Value of the target value (distance, diagonal, height, class etc)</param>
        protected void AddLocalizedRow(Grid table, string iconKey, string textKey, string value, string secondValue)
        {
            var name = TextLocalization.GetLocalizedText(textKey);

            // The localized name goes into the name column. The description column gets a dash, so
            // a row never leaves a cell empty.
            AddRow(table, iconKey, name, value, secondValue, NoEntryNeededString);
        }

        /// <summary>
        /// Adds a row, localizing the upper row value
        /// </summary>
        protected void AddLocalizedRow(Grid table, string iconKey, string textKey, string value, string secondValue, string thirdValue)
        {
            var name = TextLocalization.GetLocalizedText(textKey);

            // This six-cell row only fits a grid with six columns, such as one from an overridden
            // InitializeGrid.
            AddRow(table, iconKey, name, value, secondValue, thirdValue, NoEntryNeededString);
        }

        /// <summary>
        /// Adds a row
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="iconKey">Icon GdeSymbol name</param>
        /// <param name="name">Name section value</param>
        /// <param name="value">Value of the target value (distance, diagonal, height, class etc)</param>
        /// <param name="description">Description value</param>
        protected virtual void AddRow(Grid table, string iconKey, string name, string value, string secondValue, string description)
        {
            // Indent 0 means the name is not indented. Use the overload with an indent to nest a
            // row under another one.
            AddRow(table, iconKey, name, value, secondValue, description, indent: 0);
        }

        /// <summary>
        /// Adds row to table
        /// </summary>
        protected virtual void AddRow(Grid table, string iconKey, string name, string value, string secondValue, string thirdValue, string description)
        {
            AddRow(table, iconKey, name, value, secondValue, thirdValue, description, indent: 0);
        }

        /// <summary>
        /// Adds row to table
        /// </summary>
        protected virtual void AddRow(Grid table, string iconKey, string name, string value, string secondValue, string description, double indent)
        {
            // Five cells, in the same order as the header built by CreateHeader with a description
            // column.
            table.Add(new GridRow
            {
                GetIconSection(iconKey),
                GetIndentedGridCellSection(name, indent),
                GetGridCellSection(value),
                GetGridCellSection(secondValue),
                GetGridCellSection(description)
            });
        }

        /// <summary>
        /// Adds row to table
        /// </summary>
        protected virtual void AddRow(Grid table, string iconKey, string name, string value, string secondValue, string thirdValue, string description, double indent)
        {
            // Six cells. This matches the six-key CreateHeader, not the default five-column grid.
            table.Add(new GridRow
            {
                GetIconSection(iconKey),
                GetIndentedGridCellSection(name, indent),
                GetGridCellSection(value),
                GetGridCellSection(secondValue),
                GetGridCellSection(thirdValue),
                GetGridCellSection(description)
            });
        }

        /// <summary>
        /// Adds a spaced line in the specified column with the provided name
        /// </summary>
        /// <param name="table">Table to add the separator</param>
        /// <param name="name">Clolumn to add the separator to</param>
        protected virtual void AddSeparator(Grid table, string name)
        {
            //In the table grid add a TextBlock as an header
            var gridText = GetGridHeaderTextBlock(name, "GridSeparatorRowCellStyle");

            // Spans all five columns of the grid built by InitializeGrid, so the separator text
            // runs across the full row width. A grid with a different column count needs a
            // matching span.
            gridText.ColSpan = 5;

            table.Add(new GridRow
            {
                gridText
            });
        }

        /// <summary>
        /// Adds just a line in the document, empty row
        /// </summary>
        /// <param name="table">Table to add the line to</param>
        protected virtual void AddHorizontalLine(Grid table)
        {
            table.Add(new GridRow
            {
                new Section
                {
                    // LineHeight 0 gives an empty row whose only visible part is the border from
                    // the GridCellStyle class. That border is what draws the horizontal rule.
                    ColSpan = 5,
                    LineHeight = 0f,
                    Class = "GridCellStyle"
                }
            });
        }

        /// <summary>
        /// Adds a separator line, empty row
        /// </summary>
        /// <param name="table">Table to add the line to</param>
        protected void AddSeparatorLine(Grid table)
        {
            // Same as AddHorizontalLine, but the GridSeparatorRowStyle class gives the line a
            // separator look.
            table.Add(new GridRow(new ContentElement[]
            {
                new Section
                {
                    ColSpan = 5,
                    LineHeight = 0f,
                    Class = "GridSeparatorRowStyle"
                }
            }));
        }

        /// <summary>
        /// Returns a grid header cell
        /// </summary>
        protected Section GetGridHeaderCellSection(string content)
        {
            var section = new Section(GetGridHeaderTextBlock(content, "GridHeaderCellStyle"))
            {
                Class = "GridHeaderRowStyle",
            };

            return section;
        }

        /// <summary>
        /// Returns a grid header cell with span
        /// </summary>
        protected Section GetGridHeaderCellSection(string content, int colSpan)
        {
            var section = new Section(GetGridHeaderTextBlock(content, "GridHeaderCellStyle"))
            {
                Class = "GridHeaderRowStyle",
                ColSpan = colSpan
            };

            return section;
        }

        /// <summary>
        /// Returns a grid header cell
        /// </summary>
        protected TextBlock GetGridHeaderTextBlock(string content, string style)
        {
            // A null or empty key gives an empty header instead of being passed to the
            // localization lookup.
            var textBlock = new TextBlock(string.IsNullOrEmpty(content) ? EmptyString : _textLocalization.GetLocalizedText(content))
            {
                Class = style
            };

            return textBlock;
        }
        
        /// <summary>
        /// Returns a new TextBlock
        /// </summary>
        protected TextBlock GetGridCellTextBlock(string value)
        {
            var textBlock = new TextBlock(value)
            {
                Class = "GridCellTextBlockStyle"
            };

            return textBlock;
        }

        /// <summary>
        /// Returns a new section containing an indented TextBlock with the given value.
        /// </summary>
        protected virtual Section GetIndentedGridCellSection(string value, double indent)
        {
            var section = new Section(GetGridCellTextBlock(value))
            {
                Class = "GridCellStyle",
                TextIndent = Length.FromCentimeters(indent)
            };

            return section;
        }

        /// <summary>
        /// Returns a new section containing a TextBlock with the given value.
        /// </summary>
        protected virtual Section GetGridCellSection(string value)
        {
            var section = new Section(GetGridCellTextBlock(value))
            {
                Class = "GridCellStyle"
            };

            return section;
        }

        /// <summary>
        /// Returns a new section containing a TextBlock with the given value.
        /// </summary>
        protected virtual Section GetSpanedGridCellSection(string value, int colSpan)
        {
            var section = new Section(GetGridCellTextBlock(value))
            {
                Class = "GridCellStyle",
                ColSpan = colSpan
            };

            return section;
        }

        /// <summary>
        /// Gets the icon section.
        /// </summary>
        protected virtual Section GetIconSection(string itemSymbolKey, bool upperLine = true)
        {
            // With no icon key, an empty right-aligned cell keeps the column in place, so the rest
            // of the row stays aligned.
            if (string.IsNullOrEmpty(itemSymbolKey))
            {
                return new Section(new TextBlock())
                {
                    Class = upperLine ? "GridCellStyle" : EmptyString,
                    Align = Align.Right
                };
            }

            var image = GetImage(itemSymbolKey);
            return GetIconSection(image, 1, upperLine);
        }

        /// <summary>
        /// Gets the icon section
        /// </summary>
        protected virtual Section GetIconSection(Image image, int colSpan, bool upperLine)
        {
            return new Section(image)
            {
                Class = upperLine ? "GridCellStyle" : EmptyString,
                Align = Align.Right,
                ColSpan = colSpan
            };
        }

        /// <summary>
        /// Gets the image based on the item symbol send with the interested style.
        /// </summary>
        protected Image GetImage(string itemSymbolKey)
        {
            // The symbol key doubles as the resource name, so two item types that share a key also
            // share one registered image.
            var imageName = itemSymbolKey;
            // Each icon name is registered with the ResourceManager only once per factory
            // instance. Later rows reuse the registered resource by name, and the Image below
            // refers to it only by that name. The registration must therefore happen before any
            // Image with the name is rendered.
            if (!_listOfIconsAdded.Contains(imageName))
            {
                RegisterResource(itemSymbolKey, imageName);
                _listOfIconsAdded.Add(imageName);
            }

            var image = new Image(imageName)
            {
                Class = "GridMeasurementIconStyle"
            };

            return image;
        }

        /// <summary>
        /// Registers the resources used.
        /// </summary>
        private void RegisterResource(string itemSymbolKey, string imageName)
        {
            // PdfResourceHelper receives the logger, so a failure to load the image is reported
            // through it.
            var image = PdfResourceHelper.GetResourceImage(GetIconSymbol(itemSymbolKey), imageName, _logger);
            _resourceManager.RegisterResource(image);
        }


        private string GetIconSymbol(string itemSymbol)
        {
            var icon = string.Empty;
            if (_itemSymbolByType != null && _itemSymbolByType.Count > 0)
            {
                // An unknown key, or a null or empty map, yields null or an empty string as the
                // symbol. That value is passed on to PdfResourceHelper unchanged. FirstOrDefault
                // with an exact key match gives the same result as a dictionary lookup but never
                // throws on a missing key.
                icon = _itemSymbolByType.FirstOrDefault(x => x.Key == itemSymbol).Value;
            }

            return icon;
        }
    }
}
