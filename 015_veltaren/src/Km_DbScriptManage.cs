/*
 * Installs two database objects through Km_CreateDbobj.CreateDbobj, each given its SQL text and a
 * version string: a string-splitting scalar function and a table for uploaded scale configuration
 * files. Each method returns -1 only when CreateDbobj fails and 1 otherwise, so an object that is
 * already present and current also counts as success.
 */
using System;
using System.Windows.Forms;


namespace veltaren
{
    public class Km_DbScriptManage
    {
        public int CreateFunction()
        {
            //创建获取第@post个分隔符的字符串函数
            String ls_exec = "CREATE function pub_f_xsubs(@source varchar(2048),@split char(1),@post int) \r\n" +
                             "returns varchar(100) \r\n" +
                             "as\t \r\n" +
     	                        "begin \r\n" +
     		                        "declare @pos int \r\n" +
     		                        "declare @count int \r\n" +
     		                        "declare @source_bak varchar(2048) \r\n" +
     		                        "select @source_bak = @source \r\n" +
     		                        "select @count = 0 \r\n" +
     		                        "select @pos = charindex(@split,@source) \r\n" +
     		                        "if @pos <= 0 return '' \r\n" +
     		                        "while @pos > 0 \r\n" +
     			                        "begin \r\n" +
     				                        "select @count = @count + 1  \r\n" +
     				                        "select @source = substring(@source,@pos+1,len(@source)) \r\n" +
     				                        "select @pos = charindex(@split,@source) \r\n" +
     			                        "end \r\n" +
     		                        "if @post > @count - 1 return '' \r\n" +
      		                        "declare @i int  \r\n" +
                                   "select @i = 1 \r\n" +
     		                        "select @pos = charindex(@split,@source_bak) \r\n" +
     		                        "if @pos > 0 select @source_bak = substring(@source_bak,@pos+1,len(@source_bak)) \r\n" +
     		                        "while @i <= @post \r\n" +
     		 	                    "begin \r\n" +
     				                        "if @i = @post  \r\n" +
     					                        "begin \r\n" +
     						                        "select @pos = charindex(@split,@source_bak) \r\n" +
     						                        "select @source_bak = substring(@source_bak,1,@pos-1) \r\n" +
     					                        "end \r\n" +
     				                        "else \r\n" +
     					                        "begin \r\n" +
     						                        "select @pos = charindex(@split,@source_bak) \r\n" +
     						                        "select @source_bak = substring(@source_bak,@pos+1,len(@source_bak)) \r\n" +
     					                        "end \r\n" +
     					                        "select @i = @i + 1 \r\n" +
     			                        "end \r\n" +
     		                        "return @source_bak \r\n" +
     	                        "end " ;

            // For a function, CreateDbobj drops and recreates it when the stored version is older.
            // A change to this SQL therefore needs a newer version string to reach databases that
            // already hold the function.
            if (Km_CreateDbobj.CreateDbobj("function", "pub_f_xsubs", ls_exec, "2013-7-5", "") == -1)
            {
                return -1;
            }

            return 1;

        }
        /// <summary>
        /// sys_t_balance_setup stores uploaded ini files as binary data, together with the
        /// connecting program's version, path, file name, uploading computer, time and memo. It is
        /// keyed by an identity flow_id.
        /// </summary>
        public int CreateTable()
        {
            //创建秤配置文件上传表
            String ls_exec = " CREATE  TABLE sys_t_balance_setup\t\t\t\r\n" +
                             "(\t\t\t\r\n" +
     	                        "flow_id NUMERIC(18, 0) IDENTITY(1,1) NOT NULL,\t\t\r\n" +
     	                        "sys_version VARCHAR(40) NOT NULL,\t\t--连接程序版本\t\t\r\n" +
     	                        "file_path VARCHAR(100) NOT NULL,\t\t--上传ini的路径\t\t\r\n" +
     	                        "file_name VARCHAR(40) NOT NULL,\t\t\t--上传的文件名\t\t\r\n" +
     	                        "file_data IMAGE NULL,\t\t\t\t\t--上传的二制进文件\t\t\r\n" +
     	                        "up_computer VARCHAR(40)  NULL,\t\t\t--上传配置文件的电脑名\t\t\r\n" +
     	                        "up_time  DATETIME,\t\t\t\t\t\t--上传的时候\t\t\r\n" +
     	                        "memo VARCHAR(255)  NULL\t\t\t\t\t--备注信息\t\t\r\n" +
     	                        "PRIMARY KEY(flow_id)\t\t\r\n" +
                             ")\t\t"; 

            // CreateDbobj returns 0 for an existing table without comparing versions, so editing
            // this definition never changes a table that has already been created.
            if (Km_CreateDbobj.CreateDbobj("table", "sys_t_balance_setup", ls_exec, "2018-12-04", "") == -1)
            {
                return -1;
            }

            return 1;

        }

    }

}
