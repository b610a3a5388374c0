/*
 * Holds a fixed SQL script that empties the local tables for replication status, barcodes and
 * masks, currencies and rates, items, prices, staff, stores, tenders, tax, terminals,
 * transactions, settings, logs, customers and hierarchies. The method only returns the text and
 * runs nothing itself.
 */
namespace Infrastructure.Data.SQLite.Pos.DB.Scripts.ClearDB
{
    public static class ClearTables
    {
        public static string SqlStatements()
        {
            // The string holds many semicolon-separated DELETE statements with no WHERE clause, so
            // whatever runs it must execute the whole batch, and every row of each listed table is
            // removed.
            return
            @"
        		DELETE FROM REPLICATIONSTATUS;

				DELETE FROM BARCODE;

				DELETE FROM BARCODEMASKTABLE;

				DELETE FROM BARCODEMASKSEGMENTTABLE;

				DELETE FROM CURRENCY;

                DELETE FROM CURRENCYEXCHRATE;

				DELETE FROM DISCOUNTS;

				DELETE FROM EXTENDEDVARIANTVALUES;
 
				DELETE FROM ITEM;

				DELETE FROM ITEMUNITOFMEASURE;

				DELETE FROM ITEMCATEGORY;

				DELETE FROM ITEMVARIANTREGISTRATION;
	
				DELETE FROM PRICE;

				DELETE FROM UNITOFMEASURE;

				DELETE FROM PRODUCTGROUP;

				DELETE FROM STAFF;
				DELETE FROM STAFFPERMISSION;
				DELETE FROM STAFFSTORELINK;

				DELETE FROM STORE;

				DELETE FROM STORETENDERTYPE;

                DELETE FROM STORETENDERTYPECURRENCY;

				DELETE FROM TAXSETUP;
 
				DELETE FROM TERMINAL;

				DELETE FROM UNITOFMEASURE;

				DELETE FROM TRANSACTIONS;
				DELETE FROM OFFLINE_TRANSACTIONS;
				DELETE FROM TRANSACTIONLINE;
				DELETE FROM TRANSACTIONINCOMEEXPENSELINE;
				DELETE FROM TRANSACTIONDISCOUNTS;
				DELETE FROM TRANSACTIONTENDERLINES;

				DELETE FROM PLU;

				DELETE FROM SYSTEMSETTINGS;

				DELETE FROM EXCEPTIONLOG;

                DELETE FROM HINTS;
                DELETE FROM LOGTABLE;
                DELETE FROM CUSTOMER;
                DELETE FROM HIERARCHY;
                DELETE FROM HIERARCHYNODE;
                DELETE FROM HIERARCHYNODELEAF;
                DELETE FROM HIERARCHYNODEATTRIBUTE;
                ";
        }
    }
}
