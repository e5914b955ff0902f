/*
 * Converts a JSON array into SubTax rows and then into a DataTable, reached through codes 09 and
 * 19. Its condition uses p_sheetid as the subject_id value.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubTaxService : ServiceClass
    {


        public override DataTable queryData(string json)
        {
            List<SubTax> list = JsonHelper.ToObject<List<SubTax>>(json);
            return ToDataTable(list);
        }

        public override Dictionary<string, Object> getConditionParm()
        {
            return new Dictionary<string, object>()
            {
                {"subject_id", p_sheetid},
            };
        }
    }
}
