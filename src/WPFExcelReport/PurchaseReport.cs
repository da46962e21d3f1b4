/*
 * Exports purchasing data to Excel workbooks, with one public export per report: purchase
 * material, supplier purchase summary, purchase material list and yarn inventory. Each export
 * follows the same sequence. It appends its column names to the shared columns list, then opens
 * the common summary workbook on a fixed path. Next it creates a dated file and a time-named sheet
 * from a named template, and fills that sheet from one table of dsSource. Finally it saves and
 * always closes exAgent. The column lists, template names and source table names are the only
 * differences between the reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WPFExcelReport
{
    public class PurchaseReport : BaseReport
    {
        /// <summary>
        /// This value is set only here and in the parameter constructor; each export assigns an
        /// empty string to exAgent.Company rather than reading this field.
        /// </summary>
        String strCompany = "ZENVAREL";
        String strExcelFile = "";

        public PurchaseReport()
        {
        }

        /// <summary>
        /// The dictionary must contain both Company and ExcelFile keys with non-null values. A
        /// missing key throws KeyNotFoundException, and a null value throws when ToString is
        /// called.
        /// </summary>
        public PurchaseReport(Dictionary<string, Object> dicParamater)
            : base(dicParamater)
        {
            strCompany = dicParamater["Company"].ToString().Trim();
            // Every export overwrites strExcelFile with a fixed relative path before using it, so
            // this value does not reach the workbook path.
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
        }

        #region PurchaseMaterial

        /// <summary>
        /// Appends rather than replaces entries, and the order of the names here is the order in
        /// which they are passed to FillInData.
        /// </summary>
        private void PurchaseMaterial_COLUMNS()
        {
            columns.Add("CODE");
            columns.Add("ART");
            columns.Add("VAR");
            columns.Add("DES");
            columns.Add("FARBE");
            columns.Add("COLOR");
            columns.Add("AUFKRS");
            columns.Add("AUFLFD");
            columns.Add("AUFPOS");
            columns.Add("LIEFNR");
            columns.Add("SUPPLIER");
            columns.Add("ORDERQTY");
            columns.Add("UNIT");
            columns.Add("PRICE");
            columns.Add("ORDERDATE");
            columns.Add("STARTDATE");
            columns.Add("ENDDATE");
            columns.Add("INCOMEDATE");
            columns.Add("BATCH");
            columns.Add("SUPPLIERBATCH");
            columns.Add("WEI");
            columns.Add("DIFF");
            columns.Add("DIFF1");
        }

        /// <summary>
        /// The order of calls matters: the columns must be added and the workbook opened before
        /// CreateNewSheet, and the sheet must exist before FillInData writes into it.
        /// </summary>
        public void PurchaseMaterial_TO_EXCEL(string fileType)
        {
            Queue queParamter = new Queue();
            PurchaseMaterial_COLUMNS();

            String strFileName = "";
            String strSheetName = "";
            String strTemplate = "Purchase_Material_PO";
            strExcelFile = "ZENVAREL\\ZENVARELSummaryReport.xls";
            // The result is an absolute path on drive C, so the report workbook must exist at
            // C:\intex.w\Report\ZENVAREL\ZENVARELSummaryReport.xls on the running machine.
            string strExcelFilePath = "C:\\intex.w\\Report\\" + strExcelFile;

            exAgent.Open(strExcelFilePath);
            exAgent.Company = "";
            exAgent.strExcelFile = strExcelFile;

            // Month and day are zero-padded, so each day maps to its own file name.
            String strDateSector = DateTime.Now.ToString("yyyyMMdd");
            // The file name is the Purchase folder, a fixed report title, then the eight-digit
            // date and .xls, so all runs on the same day target the same file name.
            strFileName = "Purchase\\" + "采购原料报表" + strDateSector + ".xls";
            // The short time format follows the current culture, for example 14:05 becomes 1405
            // and 2:05 PM becomes 205 PM; removing colons matters because Excel rejects them in
            // sheet names.
            strSheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            try
            {
                exAgent.CreateNewSheet(strFileName, strTemplate, strSheetName, "", "");
                // DataSet.Tables returns null when no table is named EKPOS.
                base.FillInData(columns, dsSource.Tables["EKPOS"], 2, 1);

                if (exAgent != null)
                {
                    exAgent.Save("");
                }
            }
            finally
            {
                // Close runs even when CreateNewSheet or FillInData throws, in which case Save is
                // skipped; an exception from Open happens before the try and bypasses this.
                exAgent.Close();
            }
        }
        #endregion

        #region Supp_Pur_Summ
        private void Supp_Pur_Summ_COLUMNS()
        {
            columns.Add("LIEFNR");
            columns.Add("SUPPLIER");
            columns.Add("QUANTITY");
            columns.Add("VALUE");
        }

        /// <summary>
        /// Uses the same open, sheet, fill, save and close sequence, but with the
        /// Purchase_PO_Summary template and four supplier-level columns.
        /// </summary>
        public void Supp_Pur_Summ_TO_EXCEL(string fileType)
        {
            Queue queParamter = new Queue();
            Supp_Pur_Summ_COLUMNS();

            String strFileName = "";
            String strSheetName = "";
            String strTemplate = "Purchase_PO_Summary";
            strExcelFile = "ZENVAREL\\ZENVARELSummaryReport.xls";
            string strExcelFilePath = "C:\\intex.w\\Report\\" + strExcelFile;

            exAgent.Open(strExcelFilePath);
            exAgent.Company = "";
            exAgent.strExcelFile = strExcelFile;

            String strDateSector = DateTime.Now.ToString("yyyyMMdd");
            strFileName = "Purchase\\" + "供应商采购量" + strDateSector + ".xls";
            strSheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            try
            {
                exAgent.CreateNewSheet(strFileName, strTemplate, strSheetName, "", "");
                // Rows come from the PURCHASE_SUPP_SUMM table.
                base.FillInData(columns, dsSource.Tables["PURCHASE_SUPP_SUMM"], 2, 1);

                if (exAgent != null)
                {
                    exAgent.Save("");
                }
            }
            finally
            {
                exAgent.Close();
            }
        }
        #endregion Supp_Pur_Summ

        #region Pur_Mat_List
        private void Pur_Mat_List_COLUMNS()
        {
            columns.Add("CODE");
            columns.Add("ART");
            columns.Add("VAR");
            columns.Add("DES");
            columns.Add("FARBE");
            columns.Add("COLOR");
            columns.Add("AUFKRS");
            columns.Add("AUFLFD");
            columns.Add("AUFPOS");
            columns.Add("LIEFNR");
            columns.Add("SUPPLIER");
            columns.Add("ORDERQTY");
            columns.Add("UNIT");
            columns.Add("PRICE");
            columns.Add("ORDERDATE");
            columns.Add("STARTDATE");
            columns.Add("ENDDATE");
            columns.Add("DELQTY");
            columns.Add("VALUE");
        }

        /// <summary>
        /// Uses the Purchase_PO_List template. Its columns match the purchase material report
        /// through ENDDATE and then end with DELQTY and VALUE.
        /// </summary>
        public void Pur_Mat_List_TO_EXCEL(string fileType)
        {
            Queue queParamter = new Queue();
            Pur_Mat_List_COLUMNS();

            String strFileName = "";
            String strSheetName = "";
            String strTemplate = "Purchase_PO_List";
            strExcelFile = "ZENVAREL\\ZENVARELSummaryReport.xls";
            string strExcelFilePath = "C:\\intex.w\\Report\\" + strExcelFile;

            exAgent.Open(strExcelFilePath);
            exAgent.Company = "";
            exAgent.strExcelFile = strExcelFile;

            String strDateSector = DateTime.Now.ToString("yyyyMMdd");
            strFileName = "Purchase\\" + "原料订购记录" + strDateSector + ".xls";
            strSheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            try
            {
                exAgent.CreateNewSheet(strFileName, strTemplate, strSheetName, "", "");
                // Rows come from the Pur_Mat_List table.
                base.FillInData(columns, dsSource.Tables["Pur_Mat_List"], 2, 1);

                if (exAgent != null)
                {
                    exAgent.Save("");
                }
            }
            finally
            {
                exAgent.Close();
            }
        }
        #endregion Pur_Mat_List

        #region Material_Inventory
        private void Material_Inventory_COLUMNS()
        {
            columns.Add("CODE");
            columns.Add("ART");
            columns.Add("VAR");
            columns.Add("COLOR");
            columns.Add("SUPPLIER");
            columns.Add("INCOMEDATE");
            columns.Add("BATCH");
            columns.Add("SUPPLIERBATCH");
            columns.Add("WEI");
            columns.Add("ALLOWEI");
        }

        /// <summary>
        /// Uses the Purchase_Yarn_Stock template to write stock rows from the INVENTORY_YARN table,
        /// with the ten columns added just above it.
        /// </summary>
        public void Material_Inventory_TO_EXCEL(string fileType)
        {
            Queue queParamter = new Queue();
            Material_Inventory_COLUMNS();

            String strFileName = "";
            String strSheetName = "";
            String strTemplate = "Purchase_Yarn_Stock";
            strExcelFile = "ZENVAREL\\ZENVARELSummaryReport.xls";
            string strExcelFilePath = "C:\\intex.w\\Report\\" + strExcelFile;

            exAgent.Open(strExcelFilePath);
            exAgent.Company = "";
            exAgent.strExcelFile = strExcelFile;

            String strDateSector = DateTime.Now.ToString("yyyyMMdd");
            strFileName = "Purchase\\" + "纱线库存报表" + strDateSector + ".xls";
            strSheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            try
            {
                exAgent.CreateNewSheet(strFileName, strTemplate, strSheetName, "", "");
                base.FillInData(columns, dsSource.Tables["INVENTORY_YARN"], 2, 1);

                if (exAgent != null)
                {
                    exAgent.Save("");
                }
            }
            finally
            {
                // Closing here releases the workbook that Open took, whether the fill succeeded or
                // threw.
                exAgent.Close();
            }
        }
        #endregion Material_Inventory
    }
}
