using System.Data;
using Newtonsoft.Json;

namespace ActiveXClient
{
    /// <summary>
    /// JSON帮助类
    /// </summary>
    public static class JSONHelper
    {
        /// <summary>
        /// JSON数组转为DataTable
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static DataTable JsonToDataTable(string json)
        {
            return JsonConvert.DeserializeObject<DataTable>(json);
        }
    }
}
