/*
 * Builds four Excel purchase reports from database views and fills the filter combo boxes that one
 * of them uses. SetUp takes the connection, proxy and parameter dictionary and creates the
 * PurchaseData helper. Window_Loaded then loads article, colour and supplier lookup tables through
 * that helper into the page's INTEXDataSet resource, so SetUp has to run before the page loads.
 * Choosing an article fills the variant list, and choosing a variant fills the colour list. Each
 * date picker stores its date in a field that a report query binds later. Every report button runs
 * its query through the helper, re-decodes Chinese text columns, hands the data set to
 * PurchaseReport for export and then swaps in a fresh helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using System.Text;
using System.Windows;
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    /// <summary>
    /// purchase.xaml 的互動邏輯
    /// </summary>
    public partial class Purchase : DocumentBase
    {

        /// <summary>
        /// Replaced with a new command from OracleDB at the start of each query method, so
        /// parameters added to one command never carry over to the next report.
        /// </summary>
        public OracleCommand orlReadCommand = new OracleCommand();
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        /// <summary>
        /// Holds the most recent lookup result in InitDataBinding; the report buttons use local
        /// data sets instead.
        /// </summary>
        public DataSet dsResult;
        /// <summary>
        /// Staging set for the three lookup tables; InitDataBinding clears and rebuilds it before
        /// merging it into iNTEXDataSet.
        /// </summary>
        public DataSet setUI = new DataSet();
        public DataSet dsParamaters;
        /// <summary>
        /// Helper that runs commands through the proxy and supplies exAgent to each report; after
        /// every successful export it is replaced by a fresh instance, which needs OracleDB and
        /// proxy set again.
        /// </summary>
        PurchaseData m_Data;

        public DataRow dwABPOS;

        /// <summary>
        /// Page resource fetched in Window_Loaded; the selection handlers filter its GSDAT and
        /// GSCOLOR tables.
        /// </summary>
        private INTEXDataSet iNTEXDataSet;

        /// <summary>
        /// Date strings as returned by GetDate; the first four filter the material report, and the
        /// two open-order dates filter the supplier summary.
        /// </summary>
        private string fromorderdate = "";
        private string endorderdate = "";
        private string fromincomedate = "";
        private string endincomedate = "";
        private string openorderdate1 = "";
        private string openorderdate2 = "";
        private string m_GSART;
        private string m_GSVAR;
        private string m_GSCOLOR;

        private string m_Supplier;

        /// <summary>
        /// Only the display name is set here; the data fields stay unset until SetUp runs.
        /// </summary>
        public Purchase()
        {
            this.InitializeComponent();
            this.Name = "采购报表";
        }

        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            this.InitializeComponent();
            this.dicParamater = dicParamater;
            // The dictionary must hold OracleDB, dsParamaters and proxy entries; a missing key or
            // a wrong type throws here, before m_Data exists.
            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            dsParamaters = (DataSet)dicParamater["dsParamaters"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];
            orlReadCommand = OracleDB.CreateCommand();

            orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

            // The helper gets the dictionary and then the same connection and proxy as the page;
            // the export methods repeat these three steps when they replace it.
            m_Data = new PurchaseData(dicParamater);
            m_Data.OracleDB = this.OracleDB;
            m_Data.proxy = this.proxy;
        }

        /// <summary>
        /// Loads the three lookup tables through one command whose text is changed between queries;
        /// none of them has parameters. A failure is logged, and whatever was merged up to that
        /// point stays.
        /// </summary>
        private void InitDataBinding()
        {
            try
            {
                // Empty tables with the final names are added first; ImportDataTable then takes
                // each result table, renamed to match, and returns the set that replaces setUI.
                setUI.Tables.Clear();
                setUI.Tables.Add("GSDAT");
                setUI.Tables.Add("GSCOLOR");
                setUI.Tables.Add("LIEFDAT");
                orlReadCommand = OracleDB.CreateCommand();

                orlReadCommand.CommandText = "SELECT distinct GSART,GSVAR FROM INTEX.GSDAT " + "WHERE GSMANDANT='00' ORDER BY 1";
                dsResult = m_Data.Connect2Proxy(orlReadCommand);
                // Only the first result table is renamed, and a query that returns no table adds
                // nothing to setUI.
                if (dsResult.Tables.Count > 0)
                {
                    dsResult.Tables[0].TableName = "GSDAT";
                    foreach (DataTable dts in dsResult.Tables)
                    {
                        setUI = m_Data.ImportDataTable(setUI, dts);
                    }
                }
                orlReadCommand.CommandText = "SELECT distinct GSCART,GSCVAR,GSCFARBE,GSCBEZ FROM INTEX.GSCOLOR " + " WHERE GSCMANDANT='00' ORDER BY 1";
                dsResult = m_Data.Connect2Proxy(orlReadCommand);
                if (dsResult.Tables.Count > 0)
                {
                    dsResult.Tables[0].TableName = "GSCOLOR";
                    foreach (DataTable dts in dsResult.Tables)
                    {
                        setUI = m_Data.ImportDataTable(setUI, dts);
                    }
                }
                orlReadCommand.CommandText = "SELECT distinct LSLIEFNR,LSLIEFNA,LSNAME1 FROM INTEX.LIEFDAT " + "WHERE LSMANDANT='00' ORDER BY 1";
                dsResult = m_Data.Connect2Proxy(orlReadCommand);
                if (dsResult.Tables.Count > 0)
                {
                    dsResult.Tables[0].TableName = "LIEFDAT";
                    foreach (DataTable dts in dsResult.Tables)
                    {
                        setUI = m_Data.ImportDataTable(setUI, dts);
                    }
                }
                // Rows are marked unchanged before the tables are merged into the page resource.
                setUI.AcceptChanges();
                foreach (DataTable dts in setUI.Tables)
                {
                    // Relies on iNTEXDataSet having been set by Window_Loaded; if it is still
                    // null, this throws and the catch logs it.
                    iNTEXDataSet.Merge(dts);
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }
        /// <summary>
        /// Fetches the resource first because InitDataBinding merges into it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            iNTEXDataSet = ((INTEXDataSet)this.FindResource("iNTEXDataSet"));
            InitDataBinding();
        }

        private void PurchaseMaterial_Click(object sender, RoutedEventArgs e)
        {

            // The button is hidden while the report is built so it cannot start a second export.
            // If an exception is thrown, the catch shows it again.
            PurchaseMaterial.Visibility = Visibility.Hidden;
            DataSet dsSource = new DataSet();
            dsSource.Clear();

            try
            {
                orlReadCommand = OracleDB.CreateCommand();

                // Each filter has the form (column test OR :P IS NULL), so a parameter that
                // reaches the database as NULL removes that condition. Each name is written twice
                // and bound once by name. Both date ranges include their end points.
                orlReadCommand.CommandText = "SELECT * FROM PURCHASE_MATERIAL_REPORT " +
                " WHERE (ART = :ART OR :ART IS NULL) " +
                " AND (VAR = :VAR OR :VAR IS NULL) " +
                " AND (FARBE = :FARBE OR :FARBE IS NULL) " +
                " AND (LIEFNR = :LIEFNR OR :LIEFNR IS NULL) " +
                "  AND ( ORDERDATE >= :FROMORDERDATE OR :FROMORDERDATE IS NULL) " +
                " AND (ORDERDATE <= :ENDORDERDATE OR :ENDORDERDATE IS NULL) " +
                " AND (INCOMEDATE >= :FROMINCOMEDATE OR :FROMINCOMEDATE IS NULL) " +
                " AND (INCOMEDATE <= :ENDINCOMEDATE OR :ENDINCOMEDATE IS NULL) ";
                // The combo boxes' Text is sent, whether typed or selected; the m_GSART and
                // m_GSVAR fields set by the selection handlers are not used here.
                orlReadCommand.Parameters.Add("ART", OracleType.NVarChar).Value = GSARTComboBox.Text.ToString();
                orlReadCommand.Parameters.Add("VAR", OracleType.NVarChar).Value = GSVARComboBox.Text.ToString();
                orlReadCommand.Parameters.Add("FARBE", OracleType.NVarChar).Value = GSCFARBEComboBox.Text.ToString();
                orlReadCommand.Parameters.Add("LIEFNR", OracleType.NVarChar).Value = LSLIEFNRComboBox.Text.ToString();
                // These strings come from the date-picker handlers and keep their last value until
                // a picker fires again.
                orlReadCommand.Parameters.Add("FROMORDERDATE", OracleType.NVarChar).Value = fromorderdate;
                orlReadCommand.Parameters.Add("ENDORDERDATE", OracleType.NVarChar).Value = endorderdate;
                orlReadCommand.Parameters.Add("FROMINCOMEDATE", OracleType.NVarChar).Value = fromincomedate;
                orlReadCommand.Parameters.Add("ENDINCOMEDATE", OracleType.NVarChar).Value = endincomedate;

                dsSource = m_Data.Connect2Proxy(orlReadCommand);
                if (dsSource.Tables.Count > 0)
                {
                    // Renamed so the loop below and PurchaseReport can find the table as EKPOS; if
                    // the proxy returns no table, the lookup below yields null and the loop throws
                    // into the catch.
                    dsSource.Tables[0].TableName = "EKPOS";
                }
                // 取得form欄位內容
                byte[] btDes;
                string sDes;
                // Every column of every row is checked by name; only DES, COLOR and SUPPLIER are
                // rewritten.
                foreach (DataRow row in dsSource.Tables["EKPOS"].Rows)
                {
                    foreach (DataColumn col in dsSource.Tables["EKPOS"].Columns)
                    {
                        if (col.ColumnName == "DES")
                        {

                            // The text arrives as GB2312 bytes held one per Latin-1 character.
                            // Encoding as ISO-8859-1 turns each character back into its byte, and
                            // decoding as GB2312 joins byte pairs, so two Latin-1 characters from
                            // one GB2312 pair become a single Chinese character. Trim runs first,
                            // so padding is dropped, and a DBNull value becomes an empty string.
                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }
                        if (col.ColumnName == "COLOR")
                        {

                            // The colour text goes through the same Latin-1 to GB2312 round trip.
                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }
                        if (col.ColumnName == "SUPPLIER")
                        {

                            // The supplier name goes through the same round trip.
                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }
                    }
                }
                // The report needs both the data set and the helper's exAgent before the export
                // call; exAgent is read from the current helper, before it is replaced below.
                PurchaseReport m_PurchaseReport = new PurchaseReport(dicParamater);
                m_PurchaseReport.dsSource = dsSource;
                m_PurchaseReport.exAgent = m_Data.exAgent;
                m_PurchaseReport.PurchaseMaterial_TO_EXCEL("EXCEL");
                PurchaseMaterial.Visibility = Visibility.Visible;
                // A new helper is built for the next export with the same dictionary, connection
                // and proxy as in SetUp.
                m_Data = new PurchaseData(dicParamater);

                m_Data.OracleDB = this.OracleDB;
                m_Data.proxy = this.proxy;
                // Filters are cleared only after a successful export; when an exception is thrown
                // they keep their values.
                this.RefreshUI();
            }
            catch (Exception ex)
            {
                // On failure the current helper is kept.
                Tracer.Error(ex.StackTrace, ex);
                PurchaseMaterial.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Resets the four combo boxes and the four date pickers used by the material report.
        /// </summary>
        private void RefreshUI()
        {
            try
            {
                // Both cascade handlers are detached while the selections are cleared.
                // GSARTComboBox_SelectionChanged reads the selected item as a DataRowView, so a
                // cleared selection would only end in a logged exception.
                this.GSARTComboBox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.GSARTComboBox_SelectionChanged);
                this.GSVARComboBox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.GSVARComboBox_SelectionChanged);
                this.GSARTComboBox.SelectedIndex = -1;
                this.GSVARComboBox.SelectedIndex = -1;
                this.GSCFARBEComboBox.SelectedIndex = -1;
                this.LSLIEFNRComboBox.SelectedIndex = -1;
                // Reattached before the Text resets, so later selections fill the dependent lists
                // again.
                this.GSARTComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.GSARTComboBox_SelectionChanged);
                this.GSVARComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.GSVARComboBox_SelectionChanged);
                this.GSARTComboBox.Text = "";
                this.GSVARComboBox.Text = "";
                this.GSCFARBEComboBox.Text = "";
                this.LSLIEFNRComboBox.Text = "";
                this.FromOrderDate.Text = "";
                this.EndOrderDate.Text = "";
                this.FromIncomeDate.Text = "";
                this.EndIncomeDate.Text = "";

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// First step of the cascade: fills the variant list from the cached GSDAT table and
        /// records the trimmed article in m_GSART for the colour step.
        /// </summary>
        private void GSARTComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // The variant list is emptied before refilling, so choosing another article never
                // mixes its variants with the previous ones.
                this.GSVARComboBox.Items.Clear();
                System.Windows.Controls.ComboBox combobox = (System.Windows.Controls.ComboBox)sender;
                // The article box holds DataRowView items; a null selection makes this cast or
                // lookup throw, and the catch logs it with the list already cleared.
                string gsart = ((DataRowView)(combobox.SelectedItem)).Row["GSART"].ToString().Trim();
                m_GSART = gsart;

                DataTable gsdat = iNTEXDataSet.Tables["GSDAT"];
                // Only rows of exactly this article are taken; the stored code is trimmed of its
                // fixed-width padding first. Each DISTINCT (GSART, GSVAR) row adds one entry.
                var gsdatList = from gskat in gsdat.AsEnumerable()
                                where (gskat.Field<string>("GSART")).Trim() == gsart
                                select gskat;
                // The query is lazy, so a row whose GSART is null makes Trim throw inside this
                // loop, after earlier variants were already added.
                foreach (DataRow row in gsdatList)
                {
                    this.GSVARComboBox.Items.Add(row["GSVAR"].ToString());
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Second step of the cascade: lists colours whose article matches m_GSART and whose
        /// variant matches the chosen one, with both sides trimmed before comparing.
        /// </summary>
        private void GSVARComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Colours of the previous variant are removed first.
                this.GSCFARBEComboBox.Items.Clear();
                System.Windows.Controls.ComboBox combobox = (System.Windows.Controls.ComboBox)sender;
                // Clearing the variant items in the article handler can raise this event with no
                // selection; SelectedItem is then null, ToString throws and the catch only logs
                // it.
                string gsvar = combobox.SelectedItem.ToString();
                // Kept untrimmed, as listed from GSVAR; the filter trims it on each comparison, so
                // a padded value still matches.
                m_GSVAR = gsvar;

                DataTable gscolor = iNTEXDataSet.Tables["GSCOLOR"];
                var gsvarList = from gssarw in gscolor.AsEnumerable()
                                where (gssarw.Field<string>("GSCART")).Trim() == m_GSART && (gssarw.Field<string>("GSCVAR")).Trim() == m_GSVAR.Trim()
                                select gssarw;
                foreach (DataRow row in gsvarList)
                {
                    this.GSCFARBEComboBox.Items.Add(row["GSCFARBE"].ToString());
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }

        /// <summary>
        /// Exports order quantity and value totals per supplier, limited only by the two open-order
        /// dates.
        /// </summary>
        private void Supp_Pur_Summ_Click(object sender, RoutedEventArgs e)
        {
            Supp_Pur_Summ.Visibility = Visibility.Hidden;
            DataSet dsSource = new DataSet();
            dsSource.Clear();

            try
            {
                orlReadCommand = OracleDB.CreateCommand();

                // Totals are grouped per supplier number and name, so a supplier whose name varies
                // between rows shows up as separate lines. The order-date bounds are inclusive
                // here as well.
                orlReadCommand.CommandText = "SELECT LIEFNR,SUPPLIER,SUM(ORDERQTY) AS QUANTITY, " +
                " SUM(VALUE) AS VALUE " +
                " FROM PURCHASE_REPORT  " +
                " WHERE (ORDERDATE >= :OPENORDERDATE1 OR :OPENORDERDATE1 IS NULL) " +
                " AND (ORDERDATE <= :OPENORDERDATE2 OR :OPENORDERDATE2 IS NULL) " +
                " GROUP BY LIEFNR,SUPPLIER ";

                // Both dates come from the open-order pickers; the material-report date fields are
                // not used here.
                orlReadCommand.Parameters.Add("OPENORDERDATE1", OracleType.NVarChar).Value = openorderdate1;
                orlReadCommand.Parameters.Add("OPENORDERDATE2", OracleType.NVarChar).Value = openorderdate2;

                dsSource = m_Data.Connect2Proxy(orlReadCommand);
                if (dsSource.Tables.Count > 0)
                {
                    // With no result table, the lookup below is null and the loop throws into the
                    // catch.
                    dsSource.Tables[0].TableName = "PURCHASE_SUPP_SUMM";
                }

                // 取得form欄位內容
                byte[] btDes;
                string sDes;
                foreach (DataRow row in dsSource.Tables["PURCHASE_SUPP_SUMM"].Rows)
                {
                    foreach (DataColumn col in dsSource.Tables["PURCHASE_SUPP_SUMM"].Columns)
                    {
                        // Only the supplier name is re-decoded from Latin-1 bytes to GB2312, as in
                        // the material report.
                        if (col.ColumnName == "SUPPLIER")
                        {

                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }

                    }
                }
                PurchaseReport m_PurchaseReport = new PurchaseReport(dicParamater);
                m_PurchaseReport.dsSource = dsSource;
                m_PurchaseReport.exAgent = m_Data.exAgent;
                m_PurchaseReport.Supp_Pur_Summ_TO_EXCEL("EXCEL");
                // Only these two picker texts are cleared; RefreshUI is not called, so the
                // material-report filters keep their values.
                this.OpenOrderDate1.Text = "";
                this.OpenOrderDate2.Text = "";
                Supp_Pur_Summ.Visibility = Visibility.Visible;
                m_Data = new PurchaseData(dicParamater);
                m_Data.OracleDB = this.OracleDB;
                m_Data.proxy = this.proxy;
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                Supp_Pur_Summ.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stores the start of the order-date range as returned by GetDate. Failures are logged and
        /// leave the previous value, including a call made before SetUp has created m_Data.
        /// </summary>
        private void FromOrderDate_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                fromorderdate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// End of the order-date range for the material report.
        /// </summary>
        private void EndOrderDate_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                endorderdate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Start of the incoming-date range for the material report.
        /// </summary>
        private void FromIncomeDate_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                fromincomedate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// End of the incoming-date range for the material report.
        /// </summary>
        private void EndIncomeDate_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                endincomedate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Lower order-date bound for the supplier summary.
        /// </summary>
        private void OpenOrderDate1_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                openorderdate1 = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Upper order-date bound for the supplier summary.
        /// </summary>
        private void OpenOrderDate2_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                openorderdate2 = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Exports every row of PURCHASE_REPORT with no filter and re-decodes the same three text
        /// columns as the material report.
        /// </summary>
        private void Pur_Mat_List_Click(object sender, RoutedEventArgs e)
        {

            Pur_Mat_List.Visibility = Visibility.Hidden;
            DataSet dsSource = new DataSet();
            dsSource.Clear();

            try
            {
                orlReadCommand = OracleDB.CreateCommand();

                orlReadCommand.CommandText = "SELECT * FROM PURCHASE_REPORT ";
                dsSource = m_Data.Connect2Proxy(orlReadCommand);
                if (dsSource.Tables.Count > 0)
                {
                    dsSource.Tables[0].TableName = "Pur_Mat_List";
                }
                // Null if the proxy returned no table; the loop then throws into the catch.
                DataTable dtPurMatList = dsSource.Tables["Pur_Mat_List"];

                // 取得form欄位內容
                byte[] btDes;
                string sDes;
                foreach (DataRow row in dtPurMatList.Rows)
                {
                    foreach (DataColumn col in dtPurMatList.Columns)
                    {
                        if (col.ColumnName == "DES")
                        {

                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }
                        if (col.ColumnName == "COLOR")
                        {

                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }
                        if (col.ColumnName == "SUPPLIER")
                        {

                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }

                    }
                }
                // Here exAgent is set before dsSource; both only need to be in place before the
                // export call.
                PurchaseReport m_PurchaseReport = new PurchaseReport(dicParamater);
                m_PurchaseReport.exAgent = m_Data.exAgent;
                m_PurchaseReport.dsSource = dsSource;
                m_PurchaseReport.Pur_Mat_List_TO_EXCEL("EXCEL");
                Pur_Mat_List.Visibility = Visibility.Visible;
                m_Data = new PurchaseData(dicParamater);

                m_Data.OracleDB = this.OracleDB;
                m_Data.proxy = this.proxy;
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                Pur_Mat_List.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Exports yarn inventory with weights summed; rows stay separate whenever any of the nine
        /// grouping columns differs, such as two batches of the same article and colour.
        /// </summary>
        private void Material_Inventory_Click(object sender, RoutedEventArgs e)
        {

            Material_Inventory.Visibility = Visibility.Hidden;
            DataSet dsSource = new DataSet();
            dsSource.Clear();

            try
            {
                orlReadCommand = OracleDB.CreateCommand();

                // The select list is the GROUP BY columns plus the WEI sum; a column added to one
                // list has to be added to the other, or Oracle rejects the query.
                orlReadCommand.CommandText = "SELECT CODE,GLLB,ART,VAR,COLOR,SUPPLIER,INCOMEDATE,BATCH,SUPPLIERBATCH, " +
                " SUM(WEI) AS WEI FROM INVENTORY_YARN_REPORT_LB GROUP BY CODE,GLLB,ART,VAR,COLOR,SUPPLIER,INCOMEDATE,BATCH,SUPPLIERBATCH ";

                dsSource = m_Data.Connect2Proxy(orlReadCommand);
                if (dsSource.Tables.Count > 0)
                {
                    dsSource.Tables[0].TableName = "INVENTORY_YARN";
                }
                DataTable dtMaterialInventory = dsSource.Tables["INVENTORY_YARN"];
                // 取得form欄位內容
                byte[] btDes;
                string sDes;
                foreach (DataRow row in dtMaterialInventory.Rows)
                {
                    foreach (DataColumn col in dtMaterialInventory.Columns)
                    {
                        // DES is not selected here, so only COLOR and SUPPLIER are re-decoded.
                        if (col.ColumnName == "COLOR")
                        {

                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }
                        if (col.ColumnName == "SUPPLIER")
                        {

                            btDes = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[col.ColumnName].ToString().Trim());

                            sDes = Encoding.GetEncoding("gb2312").GetString(btDes);

                            row[col.ColumnName] = sDes;

                        }

                    }
                }
                PurchaseReport m_PurchaseReport = new PurchaseReport(dicParamater);
                m_PurchaseReport.dsSource = dsSource;
                m_PurchaseReport.exAgent = m_Data.exAgent;
                m_PurchaseReport.Material_Inventory_TO_EXCEL("EXCEL");
                Material_Inventory.Visibility = Visibility.Visible;
                m_Data = new PurchaseData(dicParamater);

                m_Data.OracleDB = this.OracleDB;
                m_Data.proxy = this.proxy;
            }
            catch (Exception ex)
            {
                // As in the other exports, a failed query or export is logged and the old helper
                // stays in place.
                Tracer.Error(ex.StackTrace, ex);
                Material_Inventory.Visibility = Visibility.Visible;
            }
        }
    }
}
