/*
 * Collects consumable data for four colours, black, cyan, magenta and yellow, and builds a JSON
 * string from it by concatenation. Each Set method first calls the matching private Create method,
 * which marks has_supplies and the colour's flag and creates the JsonSupplies and SupplyDetail
 * objects when they are missing. It then writes its field and raises has_full_data,
 * has_replacement or has_supply_data on the detail. The Has methods report whether a field is
 * non-empty without creating anything. CreateString walks the colours in fixed order and uses
 * BuildJson, which picks the keys from those three flags.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Newtonsoft.Json;
using System;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Json
{
    /// <summary>
    /// Clase raíz para la lectura de datos JSON de los consumibles (Supplies)
    /// </summary>
    public class JsonSupplyRoot
    {
        #region Propiedades
        /// <summary>Información de los consumibles (Supplies)</summary>
        public JsonSupplies supplies { get; set; }
        /// <summary>Si tiene datos de consumibles</summary>
        public bool has_supplies { get; set; }
        #endregion

        #region constructores públicos
        /// <summary>
        /// Constructor que fija los valores por defecto
        /// </summary>
        public JsonSupplyRoot()
        {
            // A new root starts with an empty JsonSupplies and has_supplies false, so CreateString
            // returns an empty string until some Set method has run.
            this.supplies = new JsonSupplies();
            this.has_supplies = false;
        }
        #endregion

        #region Métodos privados
        /// <summary>
        /// Crear los datos del consumible negro
        /// </summary>
        private void CreateBlack()
        {
            // Any Set call for black counts as supply data here, even when the value it then
            // stores is empty.
            this.has_supplies = true;
            // supplies has a public setter and can be null after outside assignment, so it is
            // recreated here rather than assumed to exist.
            if (this.supplies == null)
            {
                this.supplies = new JsonSupplies();
            }
            this.supplies.has_black = true;
            // An existing detail is kept, so repeated Set calls add fields to the same
            // SupplyDetail instead of starting it afresh.
            if (this.supplies.black == null)
            {
                this.supplies.black = new SupplyDetail();
            }
        }
        /// <summary>
        /// Crear los datos del consumible cyan
        /// </summary>
        private void CreateCyan()
        {
            // Same steps as CreateBlack, applied to the cyan flag and detail; the magenta and
            // yellow versions below differ in the same way.
            this.has_supplies = true;
            if (this.supplies == null)
            {
                this.supplies = new JsonSupplies();
            }
            this.supplies.has_cyan = true;
            if (this.supplies.cyan == null)
            {
                this.supplies.cyan = new SupplyDetail();
            }
        }
        /// <summary>
        /// Crear los datos del consumible magenta
        /// </summary>
        private void CreateMagenta()
        {
            this.has_supplies = true;
            if (this.supplies == null)
            {
                this.supplies = new JsonSupplies();
            }
            this.supplies.has_magenta = true;
            if (this.supplies.magenta == null)
            {
                this.supplies.magenta = new SupplyDetail();
            }
        }
        /// <summary>
        /// Crear los datos del consumible amarillo
        /// </summary>
        private void CreateYellow()
        {
            this.has_supplies = true;
            if (this.supplies == null)
            {
                this.supplies = new JsonSupplies();
            }
            this.supplies.has_yellow = true;
            if (this.supplies.yellow == null)
            {
                this.supplies.yellow = new SupplyDetail();
            }
        }
        #endregion

        #region Recupeación y establecimiento de los datos

        /// <summary>
        /// Establecer los páginas que quedan
        /// </summary>
        /// <param name="pages_remaining"></param>
        public void SetBlackPagesRemaining(string pages_remaining)
        {
            // Raising has_full_data makes BuildJson emit the full eight-key block for black. Once
            // pages_remaining is non-empty, it also stops a later SetBlackTonelLevel from writing.
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // The value overwrites any earlier one, unlike SetBlackSerial, which keeps the first
            // non-empty serial.
            this.supplies.black.pages_remaining = StringHelper.SanitizeString(pages_remaining);
        }
        /// <summary>
        /// Establecer los páginas que quedan
        /// </summary>
        /// <param name="pages_remaining"></param>
        public void SetCyanPagesRemaining(string pages_remaining)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            // Cyan gets the same overwrite and the same effect on the SetCyanTonelLevel guard as
            // the black setter.
            this.supplies.cyan.pages_remaining = StringHelper.SanitizeString(pages_remaining);
        }
        /// <summary>
        /// Establecer los páginas que quedan
        /// </summary>
        /// <param name="pages_remaining"></param>
        public void SetMagentaPagesRemaining(string pages_remaining)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.pages_remaining = StringHelper.SanitizeString(pages_remaining);
        }
        /// <summary>
        /// Establecer los páginas que quedan
        /// </summary>
        /// <param name="pages_remaining"></param>
        public void SetYellowPagesRemaining(string pages_remaining)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.pages_remaining = StringHelper.SanitizeString(pages_remaining);
        }
        /// <summary>
        /// Establecer el símbolo de duración
        /// </summary>
        /// <param name="pages_remaining_symbol"></param>
        public void SetBlackPagesRemainingSymbol(string pages_remaining_symbol)
        {
            // The symbol is cleared first, so any text other than the two recognised words leaves
            // an empty string. A null argument throws NullReferenceException at ToUpper, after
            // CreateBlack and has_full_data have already taken effect.
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            this.supplies.black.pages_remaining_symbol = "";
            // Both sides are upper-cased, so matching ignores case: "GREATERTHAN" or "greaterthan"
            // becomes ">", and "LessThan" becomes "<".
            if (pages_remaining_symbol.ToUpper() == "greaterThan".ToUpper())
            {
                this.supplies.black.pages_remaining_symbol = ">";
            }
            if (pages_remaining_symbol.ToUpper() == "lessThan".ToUpper())
            {
                this.supplies.black.pages_remaining_symbol = "<";
            }
        }
        /// <summary>
        /// Establecer el símbolo de duración
        /// </summary>
        /// <param name="pages_remaining_symbol"></param>
        public void SetCyanPagesRemainingSymbol(string pages_remaining_symbol)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            this.supplies.cyan.pages_remaining_symbol = "";
            // Same case-insensitive mapping as the black version; an unmatched word such as
            // "equal" leaves "" for cyan.
            if (pages_remaining_symbol.ToUpper() == "greaterThan".ToUpper())
            {
                this.supplies.cyan.pages_remaining_symbol = ">";
            }
            if (pages_remaining_symbol.ToUpper() == "lessThan".ToUpper())
            {
                this.supplies.cyan.pages_remaining_symbol = "<";
            }
        }
        /// <summary>
        /// Establecer el símbolo de duración
        /// </summary>
        /// <param name="pages_remaining_symbol"></param>
        public void SetMagentaPagesRemainingSymbol(string pages_remaining_symbol)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.pages_remaining_symbol = "";
            // Magenta follows the same two-word mapping, with "" for anything else.
            if (pages_remaining_symbol.ToUpper() == "greaterThan".ToUpper())
            {
                this.supplies.magenta.pages_remaining_symbol = ">";
            }
            if (pages_remaining_symbol.ToUpper() == "lessThan".ToUpper())
            {
                this.supplies.magenta.pages_remaining_symbol = "<";
            }
        }
        /// <summary>
        /// Establecer el símbolo de duración
        /// </summary>
        /// <param name="pages_remaining_symbol"></param>
        public void SetYellowPagesRemainingSymbol(string pages_remaining_symbol)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.pages_remaining_symbol = pages_remaining_symbol;
            this.supplies.yellow.pages_remaining_symbol = "";
            // The final value depends only on this mapping: "lessThan" gives "<", and unmatched
            // text ends as "".
            if (pages_remaining_symbol.ToUpper() == "greaterThan".ToUpper())
            {
                this.supplies.yellow.pages_remaining_symbol = ">";
            }
            if (pages_remaining_symbol.ToUpper() == "lessThan".ToUpper())
            {
                this.supplies.yellow.pages_remaining_symbol = "<";
            }
        }
        /// <summary>
        /// Establecer el número de serie
        /// </summary>
        /// <param name="serial"></param>
        public void SetBlackSerial(string serial)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // Only the first non-empty serial is kept. After SetBlackSerial("A1"), a call with
            // "B2" leaves "A1", although has_full_data is still set on every call. The check reads
            // the stored field, not the argument.
            if (String.IsNullOrEmpty(this.supplies.black.serial))
                this.supplies.black.serial = StringHelper.SanitizeString(serial);
        }
        /// <summary>
        /// Establecer el número de serie
        /// </summary>
        /// <param name="serial"></param>
        public void SetCyanSerial(string serial)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            // Same keep-first rule for cyan: a serial only goes in while the stored one is null or
            // empty.
            if (String.IsNullOrEmpty(this.supplies.cyan.serial))
                this.supplies.cyan.serial = StringHelper.SanitizeString(serial);
        }
        /// <summary>
        /// Establecer el número de serie
        /// </summary>
        /// <param name="serial"></param>
        public void SetMagentaSerial(string serial)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            if (String.IsNullOrEmpty(this.supplies.magenta.serial))
                this.supplies.magenta.serial = StringHelper.SanitizeString(serial);
        }
        /// <summary>
        /// Establecer el número de serie
        /// </summary>
        /// <param name="serial"></param>
        public void SetYellowSerial(string serial)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            if (String.IsNullOrEmpty(this.supplies.yellow.serial))
                this.supplies.yellow.serial = StringHelper.SanitizeString(serial);
        }
        /// <summary>
        /// Establecer los páginas que se han impreso
        /// </summary>
        /// <param name="pages_printed"></param>
        public void SetBlackPagesPrinted(string pages_printed)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // pages_printed is the last key in BuildJson's full block and plays no part in the
            // tonel-level guard.
            this.supplies.black.pages_printed = StringHelper.SanitizeString(pages_printed);
        }
        /// <summary>
        /// Establecer los páginas que se han impreso
        /// </summary>
        /// <param name="pages_printed"></param>
        public void SetCyanPagesPrinted(string pages_printed)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            // Overwrites on every call. Like the other full-data fields, it only shows in the JSON
            // once has_full_data is set, which this call itself does.
            this.supplies.cyan.pages_printed = StringHelper.SanitizeString(pages_printed);
        }
        /// <summary>
        /// Establecer los páginas que se han impreso
        /// </summary>
        /// <param name="pages_printed"></param>
        public void SetMagentaPagesPrinted(string pages_printed)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.pages_printed = StringHelper.SanitizeString(pages_printed);
        }
        /// <summary>
        /// Establecer los páginas que se han impreso
        /// </summary>
        /// <param name="pages_printed"></param>
        public void SetYellowPagesPrinted(string pages_printed)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.pages_printed = StringHelper.SanitizeString(pages_printed);
        }
        /// <summary>
        /// Establecer la fecha de primera instalación
        /// </summary>
        /// <param name="first"></param>
        public void SetBlackFirst(string first)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // The value is stored as sanitised text; no date parsing happens here, so the JSON
            // carries whatever string comes out of StringHelper.SanitizeString.
            this.supplies.black.first = StringHelper.SanitizeString(first);
        }
        /// <summary>
        /// Establecer la fecha de primera instalación
        /// </summary>
        /// <param name="first"></param>
        public void SetCyanFirst(string first)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            // Stored as text for cyan, in the same "first" key position as black.
            this.supplies.cyan.first = StringHelper.SanitizeString(first);
        }
        /// <summary>
        /// Establecer la fecha de primera instalación
        /// </summary>
        /// <param name="first"></param>
        public void SetMagentaFirst(string first)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.first = StringHelper.SanitizeString(first);
        }
        /// <summary>
        /// Establecer la fecha de primera instalación
        /// </summary>
        /// <param name="first"></param>
        public void SetYellowFirst(string first)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.first = StringHelper.SanitizeString(first);
        }
        /// <summary>
        /// Establecer la fecha de última instalación
        /// </summary>
        /// <param name="last"></param>
        public void SetBlackLast(string last)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // Like first, this is kept as a string and written verbatim under the "last" key.
            this.supplies.black.last = StringHelper.SanitizeString(last);
        }
        /// <summary>
        /// Establecer la fecha de última instalación
        /// </summary>
        /// <param name="last"></param>
        public void SetCyanLast(string last)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            this.supplies.cyan.last = StringHelper.SanitizeString(last);
        }
        /// <summary>
        /// Establecer la fecha de última instalación
        /// </summary>
        /// <param name="last"></param>
        public void SetMagentaLast(string last)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.last = StringHelper.SanitizeString(last);
        }
        /// <summary>
        /// Establecer la fecha de última instalación
        /// </summary>
        /// <param name="last"></param>
        public void SetYellowLast(string last)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.last = StringHelper.SanitizeString(last);
        }
        /// <summary>
        /// Establecer el número de parte
        /// </summary>
        /// <param name="partNumber"></param>
        public void SetBlackPartNumber(string partNumber)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // part_number is the second key written in the full block, right after description.
            this.supplies.black.part_number = StringHelper.SanitizeString(partNumber);
        }
        /// <summary>
        /// Establecer el número de parte
        /// </summary>
        /// <param name="partNumber"></param>
        public void SetCyanPartNumber(string partNumber)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            // A later call replaces the cyan part number; HasCyanPartNumber then reports on the
            // new value.
            this.supplies.cyan.part_number = StringHelper.SanitizeString(partNumber);
        }
        /// <summary>
        /// Establecer el número de parte
        /// </summary>
        /// <param name="partNumber"></param>
        public void SetMagentaPartNumber(string partNumber)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.part_number = StringHelper.SanitizeString(partNumber);
        }
        /// <summary>
        /// Establecer el número de parte
        /// </summary>
        /// <param name="partNumber"></param>
        public void SetYellowPartNumber(string partNumber)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.part_number = StringHelper.SanitizeString(partNumber);
        }
        /// <summary>
        /// Establecer la capacidad estimada del consumible
        /// </summary>
        /// <param name="capacity"></param>
        public void SetBlackCapacity(string capacity)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // Capacity written here also feeds the SetBlackTonelLevel guard: once it is non-empty,
            // tonel-level calls stop overwriting capacity, pages_remaining and level_remaining.
            this.supplies.black.capacity = StringHelper.SanitizeString(capacity);
        }
        /// <summary>
        /// Establecer la capacidad estimada del consumible
        /// </summary>
        /// <param name="capacity"></param>
        public void SetCyanCapacity(string capacity)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            // Same guard effect for cyan: a non-empty capacity set here makes SetCyanTonelLevel
            // leave the detail unchanged.
            this.supplies.cyan.capacity = StringHelper.SanitizeString(capacity);
        }
        /// <summary>
        /// Establecer la capacidad estimada del consumible
        /// </summary>
        /// <param name="capacity"></param>
        public void SetMagentaCapacity(string capacity)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.capacity = StringHelper.SanitizeString(capacity);
        }
        /// <summary>
        /// Establecer la capacidad estimada del consumible
        /// </summary>
        /// <param name="capacity"></param>
        public void SetYellowCapacity(string capacity)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.capacity = StringHelper.SanitizeString(capacity);
        }
        /// <summary>
        /// Establecer la descripción del consumible
        /// </summary>
        /// <param name="description"></param>
        public void SetBlackDescription(string description)
        {
            this.CreateBlack();
            this.supplies.black.has_full_data = true;
            // description is the first key in the full block, so it always opens a black object
            // that has full data.
            this.supplies.black.description = StringHelper.SanitizeString(description);
        }
        /// <summary>
        /// Establecer la descripción del consumible
        /// </summary>
        /// <param name="description"></param>
        public void SetCyanDescription(string description)
        {
            this.CreateCyan();
            this.supplies.cyan.has_full_data = true;
            this.supplies.cyan.description = StringHelper.SanitizeString(description);
        }
        /// <summary>
        /// Establecer la descripción del consumible
        /// </summary>
        /// <param name="description"></param>
        public void SetMagentaDescription(string description)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_full_data = true;
            this.supplies.magenta.description = StringHelper.SanitizeString(description);
        }
        /// <summary>
        /// Establecer la descripción del consumible
        /// </summary>
        /// <param name="description"></param>
        public void SetYellowDescription(string description)
        {
            this.CreateYellow();
            this.supplies.yellow.has_full_data = true;
            this.supplies.yellow.description = StringHelper.SanitizeString(description);
        }
        /// <summary>
        /// Comprobar si tiene descripción
        /// </summary>
        /// <returns></returns>
        public bool HasBlackDescription()
        {
            // Returns false instead of throwing when the root or the black detail is missing, and
            // creates nothing, so it can be called before any Set method.
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }

            // The try turns any exception raised while reading the field into false.
            try
            {
                // Only null and empty count as absent, so a whitespace-only description reports
                // true.
                return !String.IsNullOrEmpty(this.supplies.black.description);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene descripción
        /// </summary>
        /// <returns></returns>
        public bool HasCyanDescription()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.description);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene descripción
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaDescription()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.description);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene descripción
        /// </summary>
        /// <returns></returns>
        public bool HasYellowDescription()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.description);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene serie
        /// </summary>
        /// <returns></returns>
        public bool HasBlackSerial()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }

            try
            {
                // Because SetBlackSerial keeps the first non-empty serial, true here means a later
                // serial for black would be ignored.
                return !String.IsNullOrEmpty(this.supplies.black.serial);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene serie
        /// </summary>
        /// <returns></returns>
        public bool HasCyanSerial()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.serial);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene serie
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaSerial()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.serial);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene serie
        /// </summary>
        /// <returns></returns>
        public bool HasYellowSerial()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.serial);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene número de parte
        /// </summary>
        /// <returns></returns>
        public bool HasBlackPartNumber()
        {
            // The null-conditional chain gives the same answers as the longer Has methods: a
            // missing root or detail yields null, which IsNullOrEmpty treats as absent.
            return !String.IsNullOrEmpty(this.supplies?.black?.part_number);
        }
        /// <summary>
        /// Comprobar si tiene número de parte
        /// </summary>
        /// <returns></returns>
        public bool HasCyanPartNumber()
        {
            return !String.IsNullOrEmpty(this.supplies?.cyan?.part_number);
        }
        /// <summary>
        /// Comprobar si tiene número de parte
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaPartNumber()
        {
            return !String.IsNullOrEmpty(this.supplies?.magenta?.part_number);
        }
        /// <summary>
        /// Comprobar si tiene número de parte
        /// </summary>
        /// <returns></returns>
        public bool HasYellowPartNumber()
        {
            return !String.IsNullOrEmpty(this.supplies?.yellow?.part_number);
        }
        /// <summary>
        /// Comprobar si tiene instalación first
        /// </summary>
        /// <returns></returns>
        public bool HasBlackFirst()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }

            try
            {
                // Reads the stored string only; nothing checks that it holds a valid date.
                return !String.IsNullOrEmpty(this.supplies.black.first);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación first
        /// </summary>
        /// <returns></returns>
        public bool HasCyanFirst()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.first);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación first
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaFirst()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.first);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación first
        /// </summary>
        /// <returns></returns>
        public bool HasYellowFirst()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.first);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación last
        /// </summary>
        /// <returns></returns>
        public bool HasBlackLast()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.black.last);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación last
        /// </summary>
        /// <returns></returns>
        public bool HasCyanLast()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.last);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación last
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaLast()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.last);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene instalación last
        /// </summary>
        /// <returns></returns>
        public bool HasYellowLast()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }


            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.last);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene capacidad estimada
        /// </summary>
        /// <returns></returns>
        public bool HasBlackCapacity()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }
            try
            {
                // True here, together with has_full_data, means SetBlackTonelLevel will leave
                // black unchanged.
                return !String.IsNullOrEmpty(this.supplies.black.capacity);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene capacidad estimada
        /// </summary>
        /// <returns></returns>
        public bool HasCyanCapacity()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.capacity);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene capacidad estimada
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaCapacity()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.capacity);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene capacidad estimada
        /// </summary>
        /// <returns></returns>
        public bool HasYellowCapacity()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.capacity);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene páginas impresas
        /// </summary>
        /// <returns></returns>
        public bool HasBlackPagesPrinted()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }

            try
            {
                // Not part of the tonel-level guard, which looks only at capacity and
                // pages_remaining.
                return !String.IsNullOrEmpty(this.supplies.black.pages_printed);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene páginas impresas
        /// </summary>
        /// <returns></returns>
        public bool HasCyanPagesPrinted()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.pages_printed);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene páginas impresas
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaPagesPrinted()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.pages_printed);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Comprobar si tiene páginas impresas
        /// </summary>
        /// <returns></returns>
        public bool HasYellowPagesPrinted()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.pages_printed);
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Comprobar si tiene páginas que quedan
        /// </summary>
        /// <returns></returns>
        public bool HasBlackPagesRemaining()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.black == null)
            {
                return false;
            }

            try
            {
                // Like HasBlackCapacity, true here with has_full_data set makes SetBlackTonelLevel
                // skip its writes.
                return !String.IsNullOrEmpty(this.supplies.black.pages_remaining);
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Comprobar si tiene páginas que quedan
        /// </summary>
        /// <returns></returns>
        public bool HasCyanPagesRemaining()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.cyan == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.cyan.pages_remaining);
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Comprobar si tiene páginas que quedan
        /// </summary>
        /// <returns></returns>
        public bool HasMagentaPagesRemaining()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.magenta == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.magenta.pages_remaining);
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Comprobar si tiene páginas que quedan
        /// </summary>
        /// <returns></returns>
        public bool HasYellowPagesRemaining()
        {
            if (this.supplies == null)
            {
                return false;
            }
            if (this.supplies.yellow == null)
            {
                return false;
            }

            try
            {
                return !String.IsNullOrEmpty(this.supplies.yellow.pages_remaining);
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Establecer el dato de si el consumible black tiene reemplazo recomendado
        /// </summary>
        /// <param name="replacement"></param>
        public void SetBlackReplacement(string replacement)
        {
            // Sets has_replacement but not has_full_data. A colour given only a replacement
            // therefore produces just the "replacement" key in BuildJson, and this call does not
            // block SetBlackTonelLevel.
            this.CreateBlack();
            this.supplies.black.has_replacement = true;
            this.supplies.black.replacement = StringHelper.SanitizeString(replacement);
        }
        /// <summary>
        /// Establecer el dato de si el consumible cyan tiene reemplazo recomendado
        /// </summary>
        /// <param name="replacement"></param>
        public void SetCyanReplacement(string replacement)
        {
            this.CreateCyan();
            this.supplies.cyan.has_replacement = true;
            this.supplies.cyan.replacement = StringHelper.SanitizeString(replacement);
        }
        /// <summary>
        /// Establecer el dato de si el consumible magenta tiene reemplazo recomendado
        /// </summary>
        /// <param name="replacement"></param>
        public void SetMagentaReplacement(string replacement)
        {
            this.CreateMagenta();
            this.supplies.magenta.has_replacement = true;
            this.supplies.magenta.replacement = StringHelper.SanitizeString(replacement);
        }
        /// <summary>
        /// Establecer el dato de si el consumible yellow tiene reemplazo recomendado
        /// </summary>
        /// <param name="replacement"></param>
        public void SetYellowReplacement(string replacement)
        {
            this.CreateYellow();
            this.supplies.yellow.has_replacement = true;
            this.supplies.yellow.replacement = StringHelper.SanitizeString(replacement);
        }

        /// <summary>
        /// Establecer el dato de nivel de tóner restante en el consumible Black
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="pages_remaining"></param>
        /// <param name="level_remaining"></param>
        public void SetBlackTonelLevel(string capacity, string pages_remaining = null, string level_remaining = null)
        {
            // set becomes false only when the detail already holds full data with a non-empty
            // capacity or pages_remaining. A detail marked full only through a serial, for
            // instance, still accepts these values.
            bool set = true;
            this.CreateBlack();
            // Example: after SetBlackCapacity("3000"), SetBlackTonelLevel("5000", "40") changes
            // nothing. After only SetBlackSerial("A1"), the same call stores capacity "5000" and
            // pages_remaining "40" and raises has_supply_data.
            if (this.supplies.black.has_full_data)
            {
                if (!String.IsNullOrEmpty(this.supplies.black.capacity) || !String.IsNullOrEmpty(this.supplies.black.pages_remaining))
                {
                    set = false;
                }
            }
            if (set)
            {
                // has_full_data is not raised here, so when these are the only values, BuildJson
                // writes just the capacity and pages_remaining keys for black.
                this.supplies.black.has_supply_data = true;
                this.supplies.black.capacity = StringHelper.SanitizeString(capacity);
                // Omitted optional arguments reach SanitizeString as null, and whatever it returns
                // replaces the stored value even when a value was already present.
                this.supplies.black.pages_remaining = StringHelper.SanitizeString(pages_remaining);
                this.supplies.black.level_remaining = StringHelper.SanitizeString(level_remaining);
            }
        }
        /// <summary>
        /// Establecer el dato de nivel de tóner restante en el consumible Cyan
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="pages_remaining"></param>
        /// <param name="level_remaining"></param>
        public void SetCyanTonelLevel(string capacity, string pages_remaining = null, string level_remaining = null)
        {
            bool set = true;
            this.CreateCyan();
            // Same guard as the black version: full cyan data with a capacity or pages remaining
            // already set wins over tonel-level values.
            if (this.supplies.cyan.has_full_data)
            {
                if (!String.IsNullOrEmpty(this.supplies.cyan.capacity) || !String.IsNullOrEmpty(this.supplies.cyan.pages_remaining))
                {
                    set = false;
                }
            }
            if (set)
            {
                this.supplies.cyan.has_supply_data = true;
                this.supplies.cyan.capacity = StringHelper.SanitizeString(capacity);
                this.supplies.cyan.pages_remaining = StringHelper.SanitizeString(pages_remaining);
                this.supplies.cyan.level_remaining = StringHelper.SanitizeString(level_remaining);
            }
        }
        /// <summary>
        /// Establecer el dato de nivel de tóner restante en el consumible Magenta
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="pages_remaining"></param>
        /// <param name="level_remaining"></param>
        public void SetMagentaTonelLevel(string capacity, string pages_remaining = null, string level_remaining = null)
        {
            bool set = true;
            this.CreateMagenta();
            // Magenta follows the same rule; a detail without full data is always overwritten.
            if (this.supplies.magenta.has_full_data)
            {
                if (!String.IsNullOrEmpty(this.supplies.magenta.capacity) || !String.IsNullOrEmpty(this.supplies.magenta.pages_remaining))
                {
                    set = false;
                }
            }
            if (set)
            {
                this.supplies.magenta.has_supply_data = true;
                this.supplies.magenta.capacity = StringHelper.SanitizeString(capacity);
                this.supplies.magenta.pages_remaining = StringHelper.SanitizeString(pages_remaining);
                this.supplies.magenta.level_remaining = StringHelper.SanitizeString(level_remaining);
            }
        }
        /// <summary>
        /// Establecer el dato de nivel de tóner restante en el consumible Yellow
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="pages_remaining"></param>
        /// <param name="level_remaining"></param>
        public void SetYellowTonelLevel(string capacity, string pages_remaining = null, string level_remaining = null)
        {
            bool set = true;
            this.CreateYellow();
            // The yellow check repeats the guard, so calling this before any full-data setter
            // always stores the three values.
            if (this.supplies.yellow.has_full_data)
            {
                if (!String.IsNullOrEmpty(this.supplies.yellow.capacity) || !String.IsNullOrEmpty(this.supplies.yellow.pages_remaining))
                {
                    set = false;
                }
            }
            if (set)
            {
                this.supplies.yellow.has_supply_data = true;
                this.supplies.yellow.capacity = StringHelper.SanitizeString(capacity);
                this.supplies.yellow.pages_remaining = StringHelper.SanitizeString(pages_remaining);
                this.supplies.yellow.level_remaining = StringHelper.SanitizeString(level_remaining);
            }
        }


        #endregion
        #region creación de la cadena JSON
        /// <summary>
        /// Construye la cadena del consumible recibido
        /// </summary>
        /// <param name="supply"></param>
        /// <returns></returns>
        private string BuildJson(SupplyDetail supply)
        {
            // Builds only the inside of one colour object, without braces. data records whether a
            // key has been written, so each later section knows to prefix a comma.
            string cadena = "";
            bool data = false;
            // The full block writes eight keys in fixed order. A null field concatenates as an
            // empty string, giving for example "serial":"" when no serial was set.
            if (supply.has_full_data)
            {
                cadena += "\"description\":\"" + supply.description + "\",";
                cadena += "\"part_number\":\"" + supply.part_number + "\",";
                cadena += "\"serial\":\"" + supply.serial + "\",";
                cadena += "\"first\":\"" + supply.first + "\",";
                cadena += "\"last\":\"" + supply.last + "\",";
                cadena += "\"capacity\":\"" + supply.capacity + "\",";
                cadena += "\"pages_remaining\":\"" + supply.pages_remaining + "\",";
                cadena += "\"pages_printed\":\"" + supply.pages_printed  + "\"";
                data = true;
            }
            // With both has_full_data and has_replacement, the text ends
            // …"pages_printed":"7","replacement":"yes"; with has_replacement alone it is just
            // "replacement":"yes".
            if (supply.has_replacement)
            {
                if (data)
                {
                    cadena += ",";
                }
                cadena += "\"replacement\":\"" + supply.replacement + "\"";
                data = true;
            }
            // When has_full_data is also set, capacity and pages_remaining appear a second time in
            // the same object, with the same values as in the full block.
            if (supply.has_supply_data)
            {
                if (data)
                {
                    cadena += ",";
                }
                cadena += "\"capacity\":\"" + supply.capacity + "\",";
                cadena += "\"pages_remaining\":\"" + supply.pages_remaining + "\"";
                data = true;
            }

            // When none of the three flags is set, the result is empty and CreateString writes an
            // empty object such as "black":{}.
            return cadena;
        }
        /// <summary>
        /// Crea la cadena JSON a partir del tipo JsonSupplyRoot
        /// </summary>
        /// <returns></returns>
        public string CreateString()
        {
            // Returns an empty string, not "{}", while has_supplies is false.
            string cadena = "";
            if (this.has_supplies)
            {
                bool datos = false;
                // Colours are written in the fixed order black, cyan, magenta, yellow, each only
                // when its flag is set. datos adds a comma before every colour after the first one
                // written.
                cadena += "{\"supplies\":{";
                if (this.supplies.has_black)
                {
                    if (datos)
                    {
                        cadena += ",";
                    }
                    // Example: with only black and cyan set, the result has the shape
                    // {"supplies":{"black":{…},"cyan":{…}}}.
                    cadena += "\"black\":{";
                    cadena += BuildJson(this.supplies.black);
                    cadena += "}";
                    datos = true;
                }
                if (this.supplies.has_cyan)
                {
                    if (datos)
                    {
                        cadena += ",";
                    }
                    cadena += "\"cyan\":{";
                    cadena += BuildJson(this.supplies.cyan);
                    cadena += "}";
                    datos = true;
                }
                if (this.supplies.has_magenta)
                {
                    if (datos)
                    {
                        cadena += ",";
                    }
                    cadena += "\"magenta\":{";
                    cadena += BuildJson(this.supplies.magenta);
                    cadena += "}";
                    datos = true;
                }
                if (this.supplies.has_yellow)
                {
                    if (datos)
                    {
                        cadena += ",";
                    }
                    cadena += "\"yellow\":{";
                    cadena += BuildJson(this.supplies.yellow);
                    cadena += "}";
                    datos = true;
                }
                // Closes the supplies object and then the outer object; has_supplies and the
                // per-colour flags are never written into the string.
                cadena += "}}";
            }
            return cadena;
        }
        #endregion

    }
}
