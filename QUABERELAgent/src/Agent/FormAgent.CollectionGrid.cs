/*
 * Manages the agent form's grid of collection rows, where each row is a range, a single IP or a
 * host with its own SNMP timeout and retries, plus the SNMP panels beside the grid.
 * InitializeLayout builds the type value list and the columns. InitializeRow then either prepares
 * an existing row or, while isAddingCollection is set, defers putting the cursor into a new row.
 * Before the type dropdown opens or a cell changes, the NumberDeleteRange, NumberDeleteIP and
 * NumberDeleteHost fields are set from the row's values as they stand. After a change, PrepareRow
 * runs and isSettingsModified is set. Key handlers limit what can be typed, and a helper splits
 * semicolon-separated text.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using QUABEREL.Agent.Messages;
using Quaberel.DataCollectionIntelligence.Functions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace QUABEREL.Agent
{
    public partial class FormAgent : Form
    {
        /// <summary>
        /// Counts the addresses between KeyFrom and KeyTo using SeltaVo.GetIPRange, and returns 0
        /// unless both cells are non-empty and both parse as IP addresses. The casts need the cells
        /// to hold strings or null.
        /// </summary>
        private UInt32 CalculateNumberRange(UltraDataRow oRow)
        {
            UInt32 ret = 0;

            String From = "";
            String To = "";

            if (!String.IsNullOrEmpty((String)oRow["KeyFrom"]))
            {
                From = (String)oRow["KeyFrom"];
            }

            if (!String.IsNullOrEmpty((String)oRow["KeyTo"]))
            {
                To = (String)oRow["KeyTo"];
            }

            // A range needs both ends, so a row with only KeyFrom filled counts as 0 here.
            if (!String.IsNullOrEmpty(From) && !String.IsNullOrEmpty(To))
            {
                IPAddress ipRangeFrom;
                IPAddress ipRangeTo;

                if (IPAddress.TryParse(From, out ipRangeFrom) && IPAddress.TryParse(To, out ipRangeTo))
                {
                    ret = SeltaVo.GetIPRange(ipRangeFrom, ipRangeTo);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns 1 when KeyFrom parses as an IP address and 0 otherwise, so a typed name such as
        /// "server01" counts as 0 for an ip row.
        /// </summary>
        private UInt32 CalculateNumberIP(UltraDataRow oRow)
        {
            UInt32 ret = 0;

            String From = "";

            if (!String.IsNullOrEmpty((String)oRow["KeyFrom"]))
            {
                From = (String)oRow["KeyFrom"];

                IPAddress ipRangeFrom;

                if (IPAddress.TryParse(From, out ipRangeFrom))
                {
                    ret = 1;
                }
            }

            return ret;
        }

        /// <summary>
        /// Any non-empty KeyFrom counts as one host, with no check on its form.
        /// </summary>
        private UInt32 CalculateNumberHost(UltraDataRow oRow)
        {
            UInt32 ret = 0;

            if (!String.IsNullOrEmpty((String)oRow["KeyFrom"]))
            {
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Maps the row's type to its key. It first uses the dropdown's selected index, whose order
        /// 0, 1, 2 is set by the items added in InitializeLayout. When no item is selected (-1), it
        /// falls back to the key stored in the cell. Anything unrecognised becomes "range".
        /// </summary>
        private String GetObjectType(UltraGridCell cell)
        {
            int index = cell.Row.Cells["KeyType"].Column.ValueList.SelectedItemIndex;

            if (index == 0) return "range";
            else if (index == 1) return "ip";
            else if (index == 2) return "host";
            else if (cell.Row.Cells["KeyType"].Value.ToString() == "range") return "range";
            else if (cell.Row.Cells["KeyType"].Value.ToString() == "ip") return "ip";
            else if (cell.Row.Cells["KeyType"].Value.ToString() == "host") return "host";
            else return "range";
            }

        /// <summary>
        /// Returns 0, 1 or 2 for range, ip or host, using the same index order as GetObjectType. It
        /// falls back to the stored cell value when nothing is selected, and stays -1 if that value
        /// is not one of the three keys.
        /// </summary>
        private int CalculateIndex(UltraGridCell cell)
        {
            int index = cell.Row.Cells["KeyType"].Column.ValueList.SelectedItemIndex;

            if (index == -1)
            {
                if (cell.Row.Cells["KeyType"].Value.ToString() == "range") index = 0;
                if (cell.Row.Cells["KeyType"].Value.ToString() == "ip") index = 1;
                if (cell.Row.Cells["KeyType"].Value.ToString() == "host") index = 2;
            }

            return index;
        }

        /// <summary>
        /// Runs through BeginInvoke from InitializeRow, so the grid has finished creating the new
        /// row before focus and edit mode are applied.
        /// </summary>
        private void EnterEditModeOnFirstCellInGrid()
        {
            if (this.currentCell != null)
            {
                DatagridCollection.Focus();
                currentCell.Selected = true;
                DatagridCollection.ActiveCell = currentCell;
                // Moves to the first cell and opens its editor so the user can type straight away.
                DatagridCollection.PerformAction(UltraGridAction.FirstCellInGrid, false, false);
                DatagridCollection.PerformAction(UltraGridAction.EnterEditMode, false, false);
                // Clearing the flag makes later InitializeRow calls take the PrepareRow path
                // again.
                isAddingCollection = false;
            }
        }

        /// <summary>
        /// Writes the chosen type key into the underlying data row through ListObject, then lets
        /// PrepareRow adapt the row to the new type.
        /// </summary>
        private void DatagridCollection_AfterCellListCloseUp(object sender, CellEventArgs e)
        {
            UltraDataRow oRow = (UltraDataRow)DatagridCollection.Rows[e.Cell.Row.Index].ListObject;
            oRow["KeyType"] = this.GetObjectType(e.Cell);

            this.PrepareRow(e.Cell);
            this.isSettingsModified = true;
        }

        private void DatagridCollection_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Type changes are handled in AfterCellListCloseUp, so they are skipped here to avoid
            // running PrepareRow twice.
            if (e.Cell.Column.Key.Equals("KeyType"))
            {
                return;
            }

            // A disabled KeyTo cell is ignored, so writes to it do not rerun PrepareRow.
            if (e.Cell.Column.Key.Equals("KeyTo") && e.Cell.Activation == Activation.Disabled)
            {
                return;
            }

            // SNMP timeout and retries do not affect the row layout, so they only mark the
            // settings as changed.
            if (e.Cell.Column.Key.Equals("KeySnmpTimeout") || e.Cell.Column.Key.Equals("KeySnmpRetries"))
            {
                isSettingsModified = true;

                return;
            }

            PrepareRow(e.Cell);
            isSettingsModified = true;
        }

        /// <summary>
        /// Resets all three counters, then records the count for the row's current type before the
        /// user picks a new one. The other two counters stay at 0.
        /// </summary>
        private void DatagridCollection_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            int index = this.CalculateIndex(e.Cell);

            this.NumberDeleteRange = 0;
            this.NumberDeleteIP = 0;
            this.NumberDeleteHost = 0;

            if (index == 0)
            {
                this.NumberDeleteRange = this.CalculateNumberRange(e.Cell);
            }

            if (index == 1)
            {
                this.NumberDeleteIP = this.CalculateNumberIP(e.Cell);
            }

            if (index == 2)
            {
                this.NumberDeleteHost = this.CalculateNumberHost(e.Cell);
            }
        }

        /// <summary>
        /// Checks a value before the grid writes it. A cancelled update keeps the old value in the
        /// cell.
        /// </summary>
        private void DatagridCollection_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key.Equals("KeyType"))
            {
                return;
            }

            if (e.Cell.Column.Key.Equals("KeyTo") && e.Cell.Activation == Activation.Disabled)
            {
                return;
            }

            // The timeout must be an integer from 500 to 15000 inclusive. For example, 499 and
            // 15001 are refused, while 500 and 15000 are kept. An empty cell (DBNull) is refused
            // as well.
            if (e.Cell.Column.Key.Equals("KeySnmpTimeout"))
            {
                if (e.NewValue == DBNull.Value)
                {
                    e.Cancel = true;
                }
                else
                {
                    try
                    {
                        int result = 0;

                        if (int.TryParse(e.NewValue.ToString(), out result))
                        {
                            // The cast needs NewValue to be a boxed int. Any other boxed type
                            // throws here, and the catch below cancels the edit.
                            if ((int)e.NewValue < 500 || (int)e.NewValue > 15000)
                            {
                                e.Cancel = true;

                                return;
                            }
                        }
                        else
                        {
                            e.Cancel = true;

                            return;
                        }
                    }
                    catch
                    {
                        e.Cancel = true;
                    }
                }

                return;
            }

            // Retries must be an integer from 0 to 9 inclusive, so 10 is refused. An empty value
            // is refused as well.
            if (e.Cell.Column.Key.Equals("KeySnmpRetries"))
            {
                if (e.NewValue == DBNull.Value)
                {
                    e.Cancel = true;
                }
                else
                {
                    try
                    {
                        int result = 0;

                        if (int.TryParse(e.NewValue.ToString(), out result))
                        {
                            if ((int)e.NewValue < 0 || (int)e.NewValue > 9)
                            {
                                e.Cancel = true;

                                return;
                            }
                        }
                        else
                        {
                            e.Cancel = true;

                            return;
                        }
                    }
                    catch
                    {
                        e.Cancel = true;
                    }
                }

                return;
            }

            // For KeyFrom or an enabled KeyTo, this runs before the new value is written, so the
            // count comes from the old values. Only the counter for the current type is
            // overwritten; the other two keep whatever they held.
            int index = this.CalculateIndex(e.Cell);

            if (index == 0)
            {
                this.NumberDeleteRange = this.CalculateNumberRange(e.Cell);
            }

            if (index == 1)
            {
                this.NumberDeleteIP = this.CalculateNumberIP(e.Cell);
            }

            if (index == 2)
            {
                this.NumberDeleteHost = this.CalculateNumberHost(e.Cell);
            }
        }

        private void DatagridCollection_CellChange(object sender, CellEventArgs e)
        {
        }

        /// <summary>
        /// A plain cell click deletes or edits only when the column is not a button column;
        /// button columns are handled by ClickCellButton, which asks for confirmation.
        /// </summary>
        private void DatagridCollection_ClickCell(object sender, ClickCellEventArgs e)
        {
            if (e.Cell.Column.Key.Equals("KeyDelete") && e.Cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.Button)
            {
                DeleteCollection(e.Cell);
            }

            if (e.Cell.Column.Key.Equals("KeySettings") && e.Cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.Button)
            {
                UpdateCollection(e.Cell);
            }
        }

        /// <summary>
        /// Delete goes ahead only when the user answers Yes; any other dialog result leaves the row
        /// untouched. The settings button opens without asking.
        /// </summary>
        private void DatagridCollection_ClickCellButton(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key.Equals("KeyDelete"))
            {
               MessageYesNo oMessageYesNo = new MessageYesNo(Properties.Resources.DeleteSingleCollectionTitle, Properties.Resources.DeleteSpecifiCollectionMsg, false, fileForLogo);
                   
               DialogResult result = oMessageYesNo.ShowDialog();

               if (result == DialogResult.Yes)
               {
                    DeleteCollection(e.Cell);
               }
            }

            if (e.Cell.Column.Key.Equals("KeySettings"))
            {
                UpdateCollection(e.Cell);
            }
            
        }

        /// <summary>
        /// Can run more than once for the same layout, so the value list is created only if it is
        /// missing. The order range, ip, host fixes the indices 0, 1 and 2 that GetObjectType and
        /// CalculateIndex depend on.
        /// </summary>
        private void DatagridCollection_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!e.Layout.ValueLists.Exists("TypeValueList"))
            {
                vl = e.Layout.ValueLists.Add("TypeValueList");
                vl.ValueListItems.Add("range", Properties.Resources.TypeValueRange);
                vl.ValueListItems.Add("ip", Properties.Resources.TypeValueIP);
                vl.ValueListItems.Add("host", Properties.Resources.TypeValueHost);
            }

            // A narrow, fixed-width, read-only first column that shows the error marker in bold
            // orange-red. MouseMove gives it a tooltip.
            e.Layout.Bands[0].Columns["KeyWithError"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyWithError"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["KeyWithError"].CellAppearance.FontData.BoldAsString = "True";
            e.Layout.Bands[0].Columns["KeyWithError"].CellAppearance.ForeColor = Color.OrangeRed;
            e.Layout.Bands[0].Columns["KeyWithError"].CellAppearance.TextHAlignAsString = "Center";
            e.Layout.Bands[0].Columns["KeyWithError"].Header.VisiblePosition = 0;
            e.Layout.Bands[0].Columns["KeyWithError"].LockedWidth = true;
            e.Layout.Bands[0].Columns["KeyWithError"].Width = 20;

            // The dropdown style limits the type to the three list items. Their stored values are
            // the keys, while the captions come from resources.
            e.Layout.Bands[0].Columns["KeyType"].ValueList = e.Layout.ValueLists["TypeValueList"];
            e.Layout.Bands[0].Columns["KeyType"].Header.Caption = Properties.Resources.TableKeyType;
            e.Layout.Bands[0].Columns["KeyType"].Header.VisiblePosition = 1;
            e.Layout.Bands[0].Columns["KeyType"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["KeyType"].Width = 80;
            e.Layout.Bands[0].Columns["KeyType"].CellActivation = Activation.AllowEdit;

            e.Layout.Bands[0].Columns["KeyFrom"].Header.Caption = Properties.Resources.TableKeyFrom;
            e.Layout.Bands[0].Columns["KeyFrom"].Header.VisiblePosition = 2;
            e.Layout.Bands[0].Columns["KeyFrom"].Width = 100;
            // Sorting on the address columns uses ClassCollectionOrder instead of the grid's
            // default comparison.
            e.Layout.Bands[0].Columns["KeyFrom"].SortComparer = new ClassCollectionOrder();

            e.Layout.Bands[0].Columns["KeyTo"].Header.Caption = Properties.Resources.TableKeyTo;
            e.Layout.Bands[0].Columns["KeyTo"].Header.VisiblePosition = 3;
            e.Layout.Bands[0].Columns["KeyTo"].Width = 100;
            e.Layout.Bands[0].Columns["KeyTo"].SortComparer = new ClassCollectionOrder();

            e.Layout.Bands[0].Columns["KeySnmpTimeout"].Header.Caption = Properties.Resources.TableSnmpTimeout;
            e.Layout.Bands[0].Columns["KeySnmpTimeout"].CellAppearance.TextHAlignAsString = "Right";
            // Shows up to five digits. The empty mask leaves input free, and KeyPress together
            // with BeforeCellUpdate keep the value numeric and in range.
            e.Layout.Bands[0].Columns["KeySnmpTimeout"].Format = "#####";
            e.Layout.Bands[0].Columns["KeySnmpTimeout"].Header.VisiblePosition = 4;
            e.Layout.Bands[0].Columns["KeySnmpTimeout"].MaskInput = "";
            e.Layout.Bands[0].Columns["KeySnmpTimeout"].Width = 70;

            e.Layout.Bands[0].Columns["KeySnmpRetries"].Header.Caption = Properties.Resources.TableSnmpRetries;
            e.Layout.Bands[0].Columns["KeySnmpRetries"].CellAppearance.TextHAlignAsString = "Right";
            e.Layout.Bands[0].Columns["KeySnmpRetries"].Format = "#####";
            e.Layout.Bands[0].Columns["KeySnmpRetries"].Header.VisiblePosition = 5;
            e.Layout.Bands[0].Columns["KeySnmpRetries"].MaskInput = "";
            e.Layout.Bands[0].Columns["KeySnmpRetries"].Width = 61;

            e.Layout.Bands[0].Columns["KeyInfo"].Header.Caption = Properties.Resources.TableKeyInfo;
            e.Layout.Bands[0].Columns["KeyInfo"].Header.VisiblePosition = 6;
            e.Layout.Bands[0].Columns["KeyInfo"].Width = 161;
            e.Layout.Bands[0].Columns["KeyInfo"].CellActivation = Activation.NoEdit;

            // The delete column is a fixed-width button. Its image is set on both the button and
            // the cell appearance so it looks the same in either state.
            e.Layout.Bands[0].Columns["KeyDelete"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyDelete"].Header.VisiblePosition = 7;

            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.FontData.Name = "Arial";
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.FontData.SizeInPoints = 10;
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.ForeColor = Color.Red;
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.TextHAlignAsString = "Center";
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.Image = Properties.Resources.bouton_supprimer_plage_ip;
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["KeyDelete"].CellButtonAppearance.ImageHAlign = HAlign.Center;

            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.FontData.Name = "Arial";
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.Image = Properties.Resources.bouton_supprimer_plage_ip;
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.FontData.SizeInPoints = 10;
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.ForeColor = Color.Red;
            e.Layout.Bands[0].Columns["KeyDelete"].CellAppearance.TextHAlignAsString = "Center";
            e.Layout.Bands[0].Columns["KeyDelete"].LockedWidth = true;
            e.Layout.Bands[0].Columns["KeyDelete"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
            e.Layout.Bands[0].Columns["KeyDelete"].Width = 23;

            // The settings column is styled like delete; its clicks are routed through
            // ClickCellButton to UpdateCollection.
            e.Layout.Bands[0].Columns["KeySettings"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeySettings"].Header.VisiblePosition = 8;

            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.FontData.Name = "Wingdings";
            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.FontData.SizeInPoints = 12;
            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.ForeColor = Color.FromArgb(0, 139, 209);
            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.TextHAlignAsString = "Center";
            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.Image = Properties.Resources.bouton_editer_plage_ip;
            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["KeySettings"].CellButtonAppearance.ImageHAlign = HAlign.Center;

            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.FontData.SizeInPoints = 12;
            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.FontData.Name = "Wingdings";
            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.Image = Properties.Resources.bouton_editer_plage_ip;
            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.ForeColor = Color.FromArgb(0, 139, 209);
            e.Layout.Bands[0].Columns["KeySettings"].CellAppearance.TextHAlignAsString = "Center";
            e.Layout.Bands[0].Columns["KeySettings"].LockedWidth = true;
            e.Layout.Bands[0].Columns["KeySettings"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
            e.Layout.Bands[0].Columns["KeySettings"].Width = 23;

            // These columns keep per-row SNMP settings in the data source without showing them in
            // the grid.
            e.Layout.Bands[0].Columns["KeySnmpVersion"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeySnmpVersion"].Header.VisiblePosition = 9;
            e.Layout.Bands[0].Columns["KeySnmpVersion"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyCommunity"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyCommunity"].Header.VisiblePosition = 10;
            e.Layout.Bands[0].Columns["KeyCommunity"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyUserName"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyUserName"].Header.VisiblePosition = 11;
            e.Layout.Bands[0].Columns["KeyUserName"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyContext"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyContext"].Header.VisiblePosition = 12;
            e.Layout.Bands[0].Columns["KeyContext"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyAuthenticationAlgorithm"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyAuthenticationAlgorithm"].Header.VisiblePosition = 13;
            e.Layout.Bands[0].Columns["KeyAuthenticationAlgorithm"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyAuthenticationPassword"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyAuthenticationPassword"].Header.VisiblePosition = 14;
            e.Layout.Bands[0].Columns["KeyAuthenticationPassword"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyEncryptionAlgorithm"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyEncryptionAlgorithm"].Header.VisiblePosition = 15;
            e.Layout.Bands[0].Columns["KeyEncryptionAlgorithm"].Hidden = true;

            e.Layout.Bands[0].Columns["KeyEncryptionPassword"].Header.Caption = String.Empty;
            e.Layout.Bands[0].Columns["KeyEncryptionPassword"].Header.VisiblePosition = 16;
            e.Layout.Bands[0].Columns["KeyEncryptionPassword"].Hidden = true;
        }

        /// <summary>
        /// ReInitialize calls are ignored, so refreshing an existing row does not reset its
        /// counters or prepare it again.
        /// </summary>
        private void DatagridCollection_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.ReInitialize) return;

            e.Row.Cells["KeyDelete"].ToolTipText = Properties.Resources.TooltipDeleteCollection;
            e.Row.Cells["KeySettings"].ToolTipText = Properties.Resources.TooltipDefineCollection;

            // For rows that are not being added, the counters are zeroed before PrepareRow sets up
            // the row from its type.
            if (isAddingCollection == false)
            {
                NumberDeleteRange = 0;
                NumberDeleteIP = 0;
                NumberDeleteHost = 0;

                PrepareRow(e.Row.Cells["KeyType"]);
            }
            else
            {
                // For a row being added, the KeyFrom cell is stored and the focus change is posted
                // to the message queue, because the row is not ready to be edited while it is
                // still being initialised.
                currentCell = e.Row.Cells["KeyFrom"];

                DatagridCollection.BeginInvoke(new InvokeDelegate(EnterEditModeOnFirstCellInGrid));
            }
        }

        /// <summary>
        /// Hit-tests the last UI element under the mouse to find its cell. Only KeyWithError cells
        /// holding StringError get the error tooltip; any other value, or DBNull, clears it.
        /// </summary>
        private void DatagridCollection_MouseMove(object sender, MouseEventArgs e)
        {
            UltraGrid oGrid = (UltraGrid)sender;

            try
            {
                if (oGrid.DisplayLayout.UIElement.LastElementEntered == null) return;

                UltraGridCell oCell = oGrid.DisplayLayout.UIElement.LastElementEntered.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                UltraGridRow oRow = oGrid.DisplayLayout.UIElement.LastElementEntered.GetContext(typeof(UltraGridRow)) as UltraGridRow;

                if (oCell != null && oRow != null)
                {
                    if (oCell.IsDataCell)
                    {
                        if (oCell.Column.Key.Equals("KeyWithError"))
                        {
                            if (oCell.Value != DBNull.Value)
                            {
                                if ((String)oCell.Value == this.StringError)
                                {
                                    oCell.ToolTipText = Properties.Resources.TooltipErrorCollection;
                                }
                                else
                                {
                                    oCell.ToolTipText = String.Empty;
                                }
                            }
                            else
                            {
                                oCell.ToolTipText = String.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// While editing timeout or retries, only digits and control keys such as Backspace get
        /// through. Any other character is dropped by marking it handled.
        /// </summary>
        private void DatagridCollection_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (DatagridCollection.ActiveCell == null) return;

            if (DatagridCollection.ActiveCell.Column.Key.Equals("KeySnmpTimeout") || DatagridCollection.ActiveCell.Column.Key.Equals("KeySnmpRetries"))
            {
                if (DatagridCollection.ActiveCell.IsInEditMode)
                {
                    if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Pressing Enter while editing KeyFrom or KeyTo commits the row.
        /// </summary>
        private void DatagridCollection_KeyUp(object sender, KeyEventArgs e)
        {
            if (DatagridCollection.ActiveCell == null) return;

            if (DatagridCollection.ActiveCell.Column.Key.Equals("KeyFrom") || DatagridCollection.ActiveCell.Column.Key.Equals("KeyTo"))
            {
                if (DatagridCollection.ActiveCell.IsInEditMode)
                {
                    if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                    {
                        DatagridCollection.PerformAction(UltraGridAction.CommitRow, false, false);

                        int index = this.CalculateIndex(DatagridCollection.ActiveCell);

                        if (DatagridCollection.ActiveCell.Column.Key.Equals("KeyFrom") && index == 0)
                        {
                            String textEnd = String.Empty;

                            try
                            {
                                textEnd = DatagridCollection.ActiveCell.Value.ToString().Substring(0, DatagridCollection.ActiveCell.Value.ToString().LastIndexOf(".") + 1);
                            }
                            catch
                            {
                            }

                            // Edit mode is left before the value is set, then re-entered so
                            // SelStart can place the cursor after the prefix.
                            DatagridCollection.PerformAction(UltraGridAction.ExitEditMode, false, false);
                            DatagridCollection.ActiveCell.Value = textEnd;
                            DatagridCollection.PerformAction(UltraGridAction.EnterEditMode, false, false);
                            DatagridCollection.ActiveCell.SelLength = 0;
                            DatagridCollection.ActiveCell.SelStart = textEnd.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits one line into fields separated by semicolons. A field may be wrapped in double
        /// quotes so it can contain semicolons, and spaces around a quoted field are skipped. For
        /// example, a;"b;c";d gives a, b;c and d. Doubled quotes inside a quoted field are returned
        /// as two characters, not unescaped.
        /// </summary>
        private String[] ParseCSVLine(String text)
        {
            List<String> ret = new List<String>();

            try
            {
                Regex ovRx = new Regex("\\s*(?:\"(?<val>[^\"]*(\"\"[^\"]*)*)\"\\s*|(?<val>[^;]*))(?:;|$)", RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);

                for (Match mt = ovRx.Match(text); mt.Success; mt = mt.NextMatch())
                {
                    ret.Add(mt.Groups["val"].Value);
                }
            }
            catch (System.ArgumentException ex)
            {
                string msg = ex.Message;
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Each of these edits only marks the settings as changed.
        /// </summary>
        private void TextSnmpCommunity_ValueChanged(object sender, EventArgs e)
        {
            isSettingsModified = true;
        }

        private void TextRangeConnection_ValueChanged(object sender, EventArgs e)
        {
            isSettingsModified = true;
        }

        private void TextSnmpTimeout_ValueChanged(object sender, EventArgs e)
        {
            isSettingsModified = true;
        }

        private void TextSnmpRetries_ValueChanged(object sender, EventArgs e)
        {
            isSettingsModified = true;
        }

        /// <summary>
        /// Index 2 shows the SNMP v3 panel. Every other index, including -1, shows the v1 panel and
        /// fills a blank community with "public".
        /// </summary>
        private void ComboSnmpVersion_ValueChanged(object sender, EventArgs e)
        {
            switch (this.ComboSnmpVersion.SelectedIndex)
            {
                case 2:
                    PanelSnmpV1.Visible = false;
                    PanelSnmpV3.Visible = true;

                    break;
                default:
                    if (String.IsNullOrEmpty(TextMibCommunity.Text)) TextMibCommunity.Text = "public";

                    PanelSnmpV3.Visible = false;
                    PanelSnmpV1.Visible = true;

                    break;
            }
        }

        /// <summary>
        /// Compares the displayed text exactly with "None". In that case the password is cleared
        /// and disabled, and privacy is reset to its first item and locked. Otherwise the
        /// authentication password and privacy choice are enabled again.
        /// </summary>
        private void ComboboxAuthentication_ValueChanged(object sender, EventArgs e)
        {
            if (ComboboxAuthentication.Text == "None")
            {
                TextAuthenticationPassword.Text = string.Empty;
                TextAuthenticationPassword.Enabled = false;

                ComboboxPrivacy.SelectedIndex = 0;
                ComboboxPrivacy.Enabled = false;
                TextPrivacyPassword.Enabled = false;
            }
            else
            {
                TextAuthenticationPassword.Enabled = true;
                ComboboxPrivacy.Enabled = true;
            }
        }
    }
}
