/*
 * Reads customers from SQLite by exact account number or by free-text search. Each method opens a
 * connection through SqliteHelper and builds rows with CustomerFactory. For every customer that
 * carries a currency code, the stub currency is swapped for the full record from
 * CurrencyRepository, which opens one more connection per customer. Search first matches the first
 * keyword as an account-number prefix. If that finds nothing, it falls back to a name match over
 * all keywords.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Retail.SpecialCase;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Customers;

public class CustomerRepository
{
    /// <summary>
    /// Exact account match. GetCustomerById reads only the first row, so the limit has no effect
    /// there.
    /// </summary>
    private static readonly string getCustomerCommandText = "Select * From Customer where AccountNum=@Id limit 100";
    /// <summary>
    /// {0} is replaced by a parameter name, not by the value, giving a prefix match: the bound
    /// value followed by anything. A % or _ in the value still acts as a LIKE wildcard.
    /// </summary>
    private static readonly string getCustomerByAccountNumCommandText = "Select * From Customer where AccountNum like {0} || '%'";
    /// <summary>
    /// Substring match: the bound value may appear anywhere in Name.
    /// </summary>
    private static readonly string getCustomerByNameCommandText = "Select * From Customer where Name like '%' || {0} || '%'";

    public Customer GetCustomerById(string customerId)
    {
        var factory = new CustomerFactory();
        Customer customer = null;

        try
        {
            var connection = SqliteHelper.DatabaseConnection();
            var cmd = new SqliteCommand(getCustomerCommandText, connection);
            cmd.Parameters.Add("@Id", SqliteType.Text).Value = customerId;
            
            var reader = cmd.ExecuteReader();
            // Only the first row is turned into a customer.
            if (reader.Read())
            {
                customer = factory.BuildEntity(reader);
                
                if (customer.Currency != null)
                {
                    customer.Currency = new Currencies.CurrencyRepository().GetCurrency(customer.Currency.Id);
                }
            }
            reader.Close();
            cmd.Dispose();
            SqliteHelper.CloseDBConnection(connection);

            // A missing account gives an UnknownCustomer carrying the requested id instead of
            // null.
            return (customer == null) ? new UnknownCustomer(customerId) : customer;
        }
        catch (Exception)
        {
            // Exceptions here go out unchanged, while the search methods wrap theirs in
            // POSSQLException with CustomerSearchError.
            throw;
        }
    }

    public List<Customer> CustomerSearch(string criteria)
    {
        var factory = new CustomerFactory();
        var customerList = new List<Customer>();
        var sqlCommandText = string.Empty;

        // Splitting on spaces with empty entries dropped means blank criteria returns an empty
        // list without touching the database.
        var keyWords = criteria.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        if (!keyWords.Any())
        {
            return customerList;
        }
        // Only the first keyword drives the account search. For criteria "10 Smith" the query
        // matches AccountNum like '10%'.
        sqlCommandText = string.Format(getCustomerByAccountNumCommandText, "@p0");
        sqlCommandText += " limit 100";

        try
        {
            var connection = SqliteHelper.DatabaseConnection();
            var command = new SqliteCommand(sqlCommandText, connection);
            command.Parameters.Add("@p0", SqliteType.Text).Value = keyWords[0];
            var reader = command.ExecuteReader();

            while (reader.Read())
            {
                var customer = factory.BuildEntity(reader);
                if (customer.Currency != null)
                {
                    customer.Currency = new Currencies.CurrencyRepository().GetCurrency(customer.Currency.Id);
                }
                customerList.Add(customer);
            }

            reader.Close();
            command.Dispose();
            SqliteHelper.CloseDBConnection(connection);

            // With no account match, the name search runs on the same criteria and splits it
            // again. That search opens its own connection after this one is closed.
            if (customerList.Count == 0)
            {
                return CustomerSearchByName(criteria);
            }

            return customerList;
        }
        catch (Exception ex)
        {
            throw new POSSQLException(SQLStatusCode.CustomerSearchError, ex);
        }
    }

    private List<Customer> CustomerSearchByName(string criteria)
    {
        var factory = new CustomerFactory();
        var customerList = new List<Customer>();
        var sqlCommandText = string.Empty;

        var keyWords = criteria.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        if (!keyWords.Any())
        {
            return customerList;
        }

        // Each keyword gets its own SELECT, joined by UNION, so a customer matching any keyword
        // comes back once. For "ann lee" the text holds two queries, on @p0 and @p1.
        sqlCommandText = string.Format(getCustomerByNameCommandText, "@p0");
        for (int i = 1; i < keyWords.Count(); i++)
        {
            sqlCommandText += " union " + string.Format(getCustomerByNameCommandText, "@p" + i);
        }
        // ORDER BY and LIMIT apply to the whole union, giving at most 100 rows sorted by Name.
        sqlCommandText += " Order by Name limit 100";

        try
        {
            var connection = SqliteHelper.DatabaseConnection();
            var command = new SqliteCommand(sqlCommandText, connection);
            for (int i = 0; i < keyWords.Count(); i++)
            {
                // The parameter names use the same index as the SQL placeholders, so @pN binds
                // keyWords[N].
                command.Parameters.Add("@p" + i, SqliteType.Text).Value = keyWords[i];
            }
            var reader = command.ExecuteReader();

            while (reader.Read())
            {
                var customer = factory.BuildEntity(reader);
                if (customer.Currency != null)
                {
                    customer.Currency = new Currencies.CurrencyRepository().GetCurrency(customer.Currency.Id);
                }
                customerList.Add(customer);
            }

            reader.Close();
            command.Dispose();
            SqliteHelper.CloseDBConnection(connection);

            return customerList;
        }
        catch (Exception ex)
        {
            throw new POSSQLException(SQLStatusCode.CustomerSearchError, ex);
        }
    }
}
