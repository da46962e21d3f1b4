/*
 * A BaseFunction subclass with no members of its own; one constructor passes the global parameter
 * dictionary on to the base.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Windows;
using ReflectionStudio.Core.Interface;

namespace WPFExcelReport
{
     public class PurchaseData : BaseFunction
    {

         public PurchaseData()
         {
         }
         public PurchaseData(Dictionary<string, Object> DicGlobalPara)
             : base(DicGlobalPara)
         {
         }
       
    }
}
