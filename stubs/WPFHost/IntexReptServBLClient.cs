// Stand-in for IntexReptServBLClient, the client of the report service that the ReflectionStudio.Core
// report host hands to its documents (service not available here): it runs a query on the command's
// own Oracle connection and returns the result tables, as the service would.
using System.Data;
using System.Data.OracleClient;

namespace ReflectionStudio.Core.Database
{
    public class IntexReptServBLClient
    {
        public DataSet GetData(OracleCommand command)
        {
            DataSet result = new DataSet();
            using (OracleDataAdapter adapter = new OracleDataAdapter(command))
            {
                adapter.Fill(result);
            }
            return result;
        }
    }
}
