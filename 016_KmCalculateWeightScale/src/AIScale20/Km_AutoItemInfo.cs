/*
 * Keeps an in-memory item list in step with a SQL Server database, refreshing once a minute for
 * the branch named in the ini settings. SetStatus switches the work on or off. Switching on runs
 * InitData, which makes sure the helper tables, the split function and the stored procedure exist,
 * and then either refreshes at once or lets the timer retry. Each refresh runs pr_scaleai_getdata
 * to fill pos_t_scale_ai_item, reads the rows whose row_version is above the ini breakpoint,
 * merges them into Km_WmAceSetting.ERPItems and ERPItemsPath, and saves the new breakpoint. OF,
 * InitFlag, the cached registry values and the ini breakpoint carry state between calls.
 */
using Km_CalculateWeightScale.Common;
using Lib_Common.DBFactory;
using System;
using System.Data;
using System.Timers;

namespace Km_CalculateWeightScale.AIScale20
{
    public class Km_AutoItemInfo
    {
        /// <summary>
        /// Fires every 60 seconds. The handler stops it first and starts it again last, so the next
        /// tick is counted from the end of a refresh, not from its start.
        /// </summary>
        Timer tmAuto;

        /// <summary>
        /// Read at the start of each tick. SetStatus(OFF) only changes this value, and the timer
        /// halts at the next tick.
        /// </summary>
        private ScaleOF OF = ScaleOF.ON;

        /// <summary>
        /// Registry key holding the DATABASE, SERVERNAME and SERVER_PORT values.
        /// </summary>
        readonly string regPath = @"Software\KM\kmzy\9.0";

        /// <summary>
        /// Cached on first read. While the cache is still "", every access reads the registry
        /// again, so a value added later is picked up without a restart.
        /// </summary>
        private string _dbName = "";
        private string dbName
        {
            get
            {
                if (_dbName == "")
                {
                    _dbName = RegHelper.GetRegValue(regPath, "DATABASE");
                }
                return _dbName;
            }
        }

        private string _dbServer = "";
        private string dbServer
        {
            get
            {
                if (_dbServer == "")
                {
                    _dbServer = RegHelper.GetRegValue(regPath, "SERVERNAME");
                }
                return _dbServer;
            }
        }

        private string _dbPort = "";
        private string dbPort
        {
            get
            {
                if (_dbPort == "")
                {
                    _dbPort = RegHelper.GetRegValue(regPath, "SERVER_PORT");
                }
                return _dbPort;
            }
        }

        /// <summary>
        /// When a port is set, it is appended to the server after a comma, as SQL Server expects.
        /// For example, server "db1" and port "1500" give "server=db1,1500". With no port, only the
        /// server name is used.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(dbPort))
                {
                    return string.Format("server={0};database={1};uid=YOUR_DB_USER;pwd=YOUR_DB_PASSWORD", dbServer, dbName);
                }
                else
                {
                    return string.Format("server={0},{1};database={2};uid=YOUR_DB_USER;pwd=YOUR_DB_PASSWORD", dbServer, dbPort, dbName);
                }
            }
        }

        /// <summary>
        /// True once InitData has succeeded. While it is false, ticks retry InitData, and SetStatus
        /// resets the breakpoint.
        /// </summary>
        private bool InitFlag;

        public Km_AutoItemInfo()
        {
            tmAuto = new Timer(60000);
            tmAuto.Elapsed += TmAuto_Tick;
            tmAuto.AutoReset = true;
        }


        /// <summary>
        /// Switching on always re-runs InitData, even when it already succeeded, so the database
        /// objects are rechecked each time. Switching off does nothing more than set OF.
        /// </summary>
        public void SetStatus(ScaleOF _of)
        {
            OF = _of;
            if (OF == ScaleOF.ON)
            {
                //增加记忆断点
                //更改为一打开秤工具 初始化时，设为0
                if (!InitFlag)
                {
                    // A breakpoint of "0" makes LoadItemInfo select every row of the branch,
                    // because every row_version is above 0. This forces a full reload the first
                    // time the tool is switched on. Later switch-ons keep the saved point.
                    Km_WmAceSetting.SetIni_String("AIScale", "breakpoint", "0");
                }
                InitFlag = InitData();
                if (InitFlag)
                {
                    // Runs a refresh at once on the caller's thread. That tick then starts the
                    // timer itself at its end.
                    TmAuto_Tick(null, null);
                }
                else
                {
                    // Initialisation failed, so the timer alone drives the retries. Each tick
                    // calls InitData again until it succeeds.
                    tmAuto.Start();
                }
            }
        }

        private void TmAuto_Tick(object sender, ElapsedEventArgs e)
        {
            // Stopped first so a long refresh is not overlapped by the next elapsed event.
            tmAuto.Stop();
            try
            {
                // This return skips the Start at the end of the method, so the timer stays stopped
                // while OF is OFF. Only a later SetStatus(ON) runs the work again.
                if (OF == ScaleOF.OFF) return;
                if (!InitFlag)
                {
                    InitFlag = InitData();
                }

                if (InitFlag)
                {
                    // An empty branch is logged but the refresh still goes on. The procedure
                    // returns at once for an empty branch, and the load then filters on branch_no
                    // ''.
                    string branchno = Km_WmAceSetting.ReadIni_String("pos", "branchno", "");
                    string point = Km_WmAceSetting.ReadIni_String("AIScale", "breakpoint", "0");
                    if (branchno == "") LoggerAI.LogError("商品数据刷新异常:未设置出货仓");
                    IDBManager manager = DBFactory.GetDBManager(DBTYPE.SQLSERVER);
                    manager.ConnectionString = ConnectionString;
                    // Set only for the refresh connection. The connection used by InitData keeps
                    // the manager's default.
                    manager.ConnectionTimeOut = 30;

                    // Taken before the procedure runs, so the logged time covers both the
                    // procedure and the load.
                    DateTime beginTime = DateTime.Now;
                    // The procedure must run first, because it writes the pos_t_scale_ai_item rows
                    // that LoadItemInfo reads. Inside the procedure, a branch run less than 300
                    // seconds after its last run is rolled back. Most one-minute ticks therefore
                    // find no new rows.
                    Exec_Proc(manager, branchno);
                    LoadItemInfo(manager, branchno, point, beginTime);
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("商品数据刷新异常:" + ex.Message);
            }
            tmAuto.Start();
        }

        /// <param name="branchNo">本地出货仓</param>
        private void Exec_Proc(IDBManager manager, string branchNo)
        {
            // Doubling single quotes keeps the branch inside the T-SQL string literal, and null
            // becomes an empty string. For example, O'K is sent as 'O''K'.
            string sql = "exec pr_scaleai_getdata '" + (branchNo ?? "").Replace("'", "''") + "'";
            manager.ExecSql(sql);
        }


        /// <summary>
        /// 数据加载到内存
        /// </summary>
        private void LoadItemInfo(IDBManager manager, string branchno, string point, DateTime beginTime)
        {
            // The highest row_version of the whole table, across every branch, is read before the
            // branch rows. A row written between the two queries is loaded now, and again on the
            // next tick, because its version is above the saved point. On an empty table MAX gives
            // NULL, which ToString turns into "".
            DataTable dt = manager.ExecSel(@"select max(convert( bigint , row_version ))  from pos_t_scale_ai_item");
            string newPoint = null;
            if (dt.Rows.Count > 0)
            {
                newPoint = dt.Rows[0][0].ToString();
            }

            long pointValue;
            // If the saved point is "" or not numeric, TryParse leaves 0. That selects every row
            // of the branch, so a bad breakpoint causes a full reload rather than an error.
            long.TryParse(point, out pointValue);
            // The timestamp column is compared as bigint. For example, a saved point of 2000
            // selects the branch rows with version 2001 and up. The branch is quoted with the same
            // doubling as in Exec_Proc.
            string sql = string.Format(@"select item_no,item_name,item_subno,item_subname,sale_price,sx_type,unit_no 
from pos_t_scale_ai_item where branch_no = '{0}' and convert( bigint , row_version ) > {1}", (branchno ?? "").Replace("'", "''"), pointValue);
            dt = manager.ExecSel(sql);
            if (dt.Rows.Count == 0)
            {
                // Even with nothing new for this branch, the point is moved up to the table-wide
                // maximum, so other branches' changes are not scanned again.
                if (newPoint != null) Km_WmAceSetting.SetIni_String("AIScale", "breakpoint", newPoint);
                return;
            }
            int newCount = 0;
            foreach (DataRow dr in dt.Rows)
            {
                string itemNo = dr["item_no"].ToString().Trim();
                // A linear search on the trimmed item number. Only the unit is trimmed among the
                // other fields.
                LocalItemInfo item = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == itemNo);
                if (item != null)
                {
                    // 若存在则更新
                    item.ItemName = dr["item_name"].ToString();
                    item.ItemSubno = dr["item_subno"].ToString();
                    item.ItemSubName = dr["item_subname"].ToString();
                    // Price and type are parsed from text. If one fails, the exception leaves the
                    // rows before it applied and the breakpoint unsaved, so the whole set is read
                    // again on the next tick.
                    item.SalePrice = double.Parse(dr["sale_price"].ToString());
                    item.ItemType = int.Parse(dr["sx_type"].ToString());
                    item.UnitName = dr["unit_no"]?.ToString().Trim();
                }
                else
                {
                    var temp = new LocalItemInfo()
                    {
                        ItemNo = itemNo,
                        ItemName = dr["item_name"].ToString(),
                        ItemSubno = dr["item_subno"].ToString(),
                        ItemSubName = dr["item_subname"].ToString(),
                        SalePrice = double.Parse(dr["sale_price"].ToString()),
                        ItemType = int.Parse(dr["sx_type"].ToString()),
                        UnitName = dr["unit_no"]?.ToString().Trim(),
                        ImaPath = ""
                    };
                    Km_WmAceSetting.ERPItems.Add(temp);
                    // A path entry is added only when the item has none. newCount counts just
                    // these additions, so an item whose path entry already exists does not count
                    // as new.
                    if (Km_WmAceSetting.ERPItemsPath.Find(x => x.Itemno == itemNo) == null)
                    {
                        Km_WmAceSetting.ERPItemsPath.Add(new ItemImaPath() { Itemno = temp.ItemNo, ItemName = temp.ItemName, ImaPath = "", MatchMode = 0, SysnFlag = 0 });
                        newCount++;
                    }
                }
            }
            // Saved only after every row has been applied, so a failure part way through leaves
            // the old point in place. Items are never removed from ERPItems here. Rows deleted by
            // the procedure stay in memory.
            if (newPoint != null) Km_WmAceSetting.SetIni_String("AIScale", "breakpoint", newPoint);
            if (newCount > 0)
            {
                // Image paths are refreshed only when new path entries were added and the item
                // list is not empty.
                if (Km_WmAceSetting.ERPItems?.Count > 0)
                    DataManager.UpdateImagePath();
            }
            LoggerAI.LogDetail(string.Format("商品数据更新{0}行,其中新增行数{1},耗时{2}ms", dt.Rows.Count, newCount, (DateTime.Now - beginTime).TotalMilliseconds));
        }

        /// <summary>
        /// Checks the registry values, then creates or checks the objects in a fixed order. The
        /// first failure logs the database and server and returns false. The parameter table must
        /// come before the procedure step, because that step reads proc_version from it.
        /// </summary>
        private bool InitData()
        {
            if (dbName == "" || dbServer == "")
            {
                LoggerAI.LogError("读取数据库注册表设置失败，请检查......");
                return false;
            }
            IDBManager manager = DBFactory.GetDBManager(DBTYPE.SQLSERVER);
            manager.ConnectionString = ConnectionString;

            if (!Create_Table_AI(manager))
            {
                LoggerAI.LogError("参数中间表创建及检查失败，请检查......");
                LoggerAI.LogError("数据库" + dbName + " 服务器" + dbServer);
                return false;
            }
            if (!Create_Table_Item(manager))
            {
                LoggerAI.LogError("商品中间表创建及检查失败，请检查......");
                LoggerAI.LogError("数据库" + dbName + " 服务器" + dbServer);
                return false;
            }
            if (!Create_Func_xsubs(manager))
            {
                LoggerAI.LogError("函数创建及检查失败，请检查......");
                LoggerAI.LogError("数据库" + dbName + " 服务器" + dbServer);
                return false;
            }
            if (!Create_Proc_AI(manager))
            {
                LoggerAI.LogError("存储过程创建及检查失败，请检查......");
                LoggerAI.LogError("数据库" + dbName + " 服务器" + dbServer);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建AI表
        /// </summary>
        private bool Create_Table_AI(IDBManager manager)
        {
            try
            {
                // A key/value table. Besides proc_version, the procedure keeps a 'lastexec' row
                // and a 'proc_point' row per branch here, each keyed by the prefix joined to the
                // branch number.
                string sql = @"IF NOT EXISTS ( SELECT 1 FROM sysobjects WHERE id = OBJECT_ID('pos_t_scale_ai'))
begin
	CREATE TABLE pos_t_scale_ai(
		keyname				varchar(100),			--键名
		keyvalue			varchar(255)			--键值
		) 
end";
                manager.ExecSql(sql);
                // proc_version is seeded only when absent. The seeded value sorts below
                // procVersion as a string, so a new database gets the procedure created or
                // replaced in Create_Proc_AI.
                sql = @"IF NOT EXISTS ( SELECT 1 FROM pos_t_scale_ai WHERE keyname = 'proc_version')
begin
	Insert into pos_t_scale_ai(keyname,keyvalue) values('proc_version','20240101')
end";
                manager.ExecSql(sql);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 创建商品 表
        /// </summary>
        private bool Create_Table_Item(IDBManager manager)
        {
            try
            {
                // The primary key allows one row per item per branch. row_version is a timestamp
                // that SQL Server changes on every insert and update, which is what the C#
                // breakpoint in LoadItemInfo relies on.
                string sql = @"IF NOT EXISTS ( SELECT 1 FROM sysobjects WHERE id = OBJECT_ID('pos_t_scale_ai_item'))
begin
	CREATE TABLE pos_t_scale_ai_item(
		item_no			varchar(13)		NOT NULL, 
		branch_no		varchar(20)		NOT NULL,   
  		item_name		varchar(40)		NULL,   
  		item_subno		varchar(15)		NULL,   
  		item_subname	varchar(20)		NULL,   
  		sale_price		numeric(14,4)	NOT NULL,
		sx_type			int				NOT NULL,
		unit_no			varchar(10)		NULL,
		update_date		datetime		NULL,
		row_version		timestamp		NOT NULL	
		)
	ALTER TABLE pos_t_scale_ai_item ADD CONSTRAINT pk_pos_t_scale_ai_item PRIMARY KEY(item_no,branch_no) 
end";
                manager.ExecSql(sql);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 创建 pub_f_xsubs 函数，用于分割字符串断点
        /// </summary>
        private bool Create_Func_xsubs(IDBManager manager)
        {
            try
            {
                // The function is created only when missing and never replaced, so a changed body
                // here does not reach a database that already has it.
                DataTable dt = manager.ExecSel("SELECT 1 FROM sysobjects WHERE id = OBJECT_ID('pub_f_xsubs')");
                if (dt.Rows.Count > 0) return true;
                // Returns the field at position @post of a string whose fields are separated by
                // @split, counting from 1 after a leading separator. For example, '\a\b\c\' with
                // @post 2: four separators are counted, 2 is not above 3, the leading field is
                // skipped, 'a' is dropped and 'b' is returned. A position past the last field, or
                // a string with no separator, returns ''.
                string sql = @"CREATE function pub_f_xsubs(@source varchar(2048),@split char(1),@post int) 
returns varchar(100) 
as	 
begin 
 	declare @pos int 
 	declare @count int 
 	declare @source_bak varchar(2048) 
 	select @source_bak = @source 
 	select @count = 0 
 	select @pos = charindex(@split,@source) 
 	if @pos <= 0 return '' 
 	while @pos > 0 
 		begin 
 			select @count = @count + 1  
 			select @source = substring(@source,@pos+1,len(@source)) 
 			select @pos = charindex(@split,@source) 
 		end 
 	if @post > @count - 1 return '' 
  	declare @i int  
	select @i = 1 
 	select @pos = charindex(@split,@source_bak) 
 	if @pos > 0 select @source_bak = substring(@source_bak,@pos+1,len(@source_bak)) 
 	while @i <= @post 
 		begin 
 			if @i = @post  
 				begin 
 					select @pos = charindex(@split,@source_bak) 
 					select @source_bak = substring(@source_bak,1,@pos-1) 
 				end 
 			else 
 				begin 
 					select @pos = charindex(@split,@source_bak) 
 					select @source_bak = substring(@source_bak,@pos+1,len(@source_bak)) 
 				end 
 				select @i = @i + 1 
 		end 
 	return @source_bak 
end ";
                manager.ExecSql(sql);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The procedure is kept only when it exists and the stored proc_version compares greater
        /// than or equal to procVersion. Otherwise it is dropped and recreated. The string
        /// comparison works as a version order while both values have the same number of digits.
        /// Changes to the SQL text below reach existing databases only when procVersion is raised.
        /// </summary>
        private bool Create_Proc_AI(IDBManager manager)
        {
            string procVersion = "20240607";//存储过程版本，修改后要相应修改

            try
            {
                DataTable dt = manager.ExecSel("SELECT 1 FROM sysobjects WHERE id = OBJECT_ID('pr_scaleai_getdata')");
                if (dt.Rows.Count > 0)
                {
                    if (manager.ExecSel("select 1  from pos_t_scale_ai where keyname = 'proc_version' and keyvalue >= '" + procVersion + "'").Rows.Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        manager.ExecSql("drop PROCEDURE pr_scaleai_getdata");
                    }
                }
                // Per branch, the procedure quits without changes when the lastexec value is
                // 'stop' or the last run was less than 300 seconds ago. Otherwise it reads the
                // five-field breakpoint and lists the changed items, or every qualifying item on
                // the first run. It writes each listed item's branch price, falling back to the
                // base price, overridden by any special price, into pos_t_scale_ai_item. It then
                // saves the new breakpoint and deletes rows whose item no longer qualifies. All of
                // this happens in one transaction.
                string sql = @"CREATE PROCEDURE pr_scaleai_getdata
(
	@branch_no	varchar(20)
)
AS
BEGIN
	set nocount on;
	declare @last_exec			varchar(20)		, ---上次执行的时间
			@break_point		varchar(255)	, ---上次执行的结果断点
			@date_lastexec		datetime		,
			@iteminfo_num		varchar(50)		, ---增量传输用 
  			@iteminfo_num1		decimal(30)		, 
  			@specinfo_num		varchar(50)		, 
  			@specinfo_num1		varchar(50)		,  
  			@itemprice_num		varchar(50)		, 
  			@itemprice_num1		decimal(30)		, --增量传输用 
  			@ps_num				varchar(50)		, --零售特价单断点（传秤工具传入） 
  			@ps_numnew			varchar(50)		, -- 零售特价单专用新断点 
  			@countlist			int				,-- 临时变量，用于检测是否有数据被检索 
  			@pt_num				varchar(50)		,--固定时间特价单断点 
  			@ptb_num			bigint			,--固定时间特价单断点转bigint 
  			@datechar			varchar(50)		, --临时变量存储日期 
  			@datenowb			bigint			,--当前时间转bigint 
  			@msg				varchar(100)
  			
	if isnull(@branch_no,'') = ''
	begin
		return
	end
	
	begin tran
	if not exists(select 1 from pos_t_scale_ai where keyname = ('lastexec' + @branch_no) )
	begin
		Insert into pos_t_scale_ai(keyname,keyvalue)
			values(('lastexec' + @branch_no), CONVERT(varchar(20), GETDATE(), 120))
	end
	else
	begin
		select @last_exec = keyvalue from pos_t_scale_ai where keyname = ('lastexec' + @branch_no)
		if isnull(@last_exec,'') <> ''
		begin
			if @last_exec = 'stop'
			begin
				--zhaoyf 20240410 设置控制开关，想要停止这项工作时，设置sys_var_value=stop就不执行
				select @msg = '已设置为不执行'
				goto error
			end
		
			select  @date_lastexec = convert(datetime,@last_exec)
			if datediff(second,@date_lastexec,GETDATE()) < 300
			begin
				--距离上次执行时间不超过5分钟
				select @msg = '距离上次执行时间不超过5分钟，本次不执行'
				goto error
			end
		end
		---更新上次执行时间为当前时间
		update pos_t_scale_ai set  keyvalue = CONVERT(varchar(20), GETDATE(), 120) where keyname = ('lastexec' + @branch_no)
	end
	
	--取出上次执行过程的断点值
	select @break_point = keyvalue from pos_t_scale_ai where keyname = ('proc_point' + @branch_no)
	if ISNULL( @break_point,'' ) <> ''
	begin
		select @iteminfo_num	= dbo.pub_f_xsubs(@break_point,'\',1)	--商品档案有变化 
		select @specinfo_num	= dbo.pub_f_xsubs(@break_point,'\',2)	--零售特价有变化 
		select @itemprice_num	= dbo.pub_f_xsubs(@break_point,'\',3)	--门店价格有变化 
		select @ps_num			= dbo.pub_f_xsubs(@break_point,'\',4)	--零售特价单断点 
		select @pt_num			= dbo.pub_f_xsubs(@break_point,'\',5)	--固定时间特价单断点
	end
	else
	begin
		select @ps_num = '0',@pt_num = '0'
	end
	
	--用户第一次检索，设置断点为同时间的前一天 
	if @ps_num = '0'
	begin
		set @ps_num = (select convert(char(19),DATEADD(DAY,-1,getdate()),120))
	end 
		 
	if @pt_num = '0' or @pt_num=''
	begin
		set @pt_num = (select convert(char(19),DATEADD(DAY,-1,getdate()),120)) 
	end
	
	--设置断点时间的bigint格式，方便SQL比较	（由于固定时间特价开始和结束时间是hhmmss形式，大家都转成bigint比较容易比较） 
	select @ptb_num = convert(bigint,convert(varchar(100), convert(datetime,@pt_num), 112)+replace(convert(varchar(100), convert(datetime,@pt_num),108),':','')) 
	 
	--取最大的断点 
	select @iteminfo_num1 = MAX(convert(bigint,row_version)) from bi_t_item_info where flag2 in ('Z','J') and display_flag = '1' and flag7 = 'Y'   
	select @specinfo_num1 = max(convert(char(19),oper_date,120)) from pm_t_flow_main where approve_flag = '1' 
	select @itemprice_num1 = MAX(convert(bigint,a.row_version)) from bi_t_item_price a , bi_t_item_info b where a.item_no=b.item_no and b.flag2 in ('Z','J') and b.display_flag = '1' and b.flag7 = 'Y'   
	 
	--这个取的是当前时间 用于判断当前时间是否在特价时间范围内 
	select @ps_numnew = convert(char(19),GETDATE(),120) 
	--断点时间的年月日yyyymmdd，用于固定时间特价判断是否是第二天新一次的取值 
	select @datechar = convert(varchar(100), convert(datetime,@pt_num), 112)--yyyymmdd 
	--当前时间的bigint形式，所有对于当前时间的取值都要基于@ps_numnew，避免第二次GETDATE() 否则容易取到不一致的时间 
	select @datenowb = convert(bigint,convert(varchar(100), convert(datetime,@ps_numnew), 112)+ replace(convert(varchar(100), convert(datetime,@ps_numnew),108),':','')) 
  		 
	--创建临时表，存储有变化的商品信息
	IF EXISTS(select 1 from tempdb..sysobjects where id = object_id('tempdb..#scaleai_item_list'))
	begin
		DROP TABLE #scaleai_item_list
	end
	create table #scaleai_item_list  
  	(	item_no varchar(20)
  		primary key(item_no)  
  	)
  	
	if isnull(@break_point,'') = ''
	begin
		--初次执行，检索的是全部生鲜商品
		insert into #scaleai_item_list(item_no)  
  		select item_no from bi_t_item_info where flag2 in ('Z','J') and display_flag = '1' and flag7 = 'Y'  
	end
	else
	begin
		--检索增量变化
		insert into #scaleai_item_list(item_no)  
  		select item_no from bi_t_item_info where flag2 in ('Z','J') and display_flag = '1' and flag7 = 'Y'  
  				and convert(bigint,row_version) > convert(bigint,@iteminfo_num) and convert(bigint,row_version) <=convert(bigint,@iteminfo_num1) 
  		union  
 		select a.item_no from bi_t_item_price a ,bi_t_item_info b  
 				where  a.item_no = b.item_no and b.flag2 in ('Z','J') and b.display_flag = '1' and b.flag7 = 'Y'   
 					and convert(bigint,a.row_version) > convert(bigint,@itemprice_num) and convert(bigint,a.row_version) <=convert(bigint,@itemprice_num1) 
 		union 
 		--zhaoyifan 20200411 新增零售特价单的检索 
 		SELECT detial.item_no from 
 				pm_t_flow_main main,pm_t_price_flow_detial detial , bi_t_item_info info 
 				where main.sheet_no = detial.sheet_no and detial.item_no = info.item_no 
				and ((left(detial.sheet_no,2) in ('PS','PP','PT') and isnull(detial.item_subnos,'') ='') or left(detial.sheet_no,2) not in ('PS','PP','PT'))  
 				and left(main.sheet_no,2)='PS' and info.flag2 in ('Z','J') and info.display_flag = '1' and info.flag7 = 'Y' and main.approve_flag = '1'  
 				--筛选符合以下条件之一的 1.当前时间大于起始时间，但断点小于起始时间（特价开始）  2.当前时间大于结束时间，但断点小于结束时间（特价结束） 
 				--3.当天新做的单，而且特价起始时间大于当前时间（即新做的单，并且特价已经开始）  
 				and ( 
 					(convert(char(19),detial.start_date,120)<@ps_numnew  and  convert(char(19),detial.start_date,120)> @ps_num )or 
 					(convert(char(19),DATEADD(DAY,1,detial.end_date),120) < @ps_numnew and convert(char(19),DATEADD(DAY,1,detial.end_date),120) > @ps_num)or 
 					(convert(char(19),main.oper_date,120) > @specinfo_num and convert(char(19),main.oper_date,120) <= @specinfo_num1 and detial.start_date < @ps_numnew) 
 					) 
 		union 
 		--zhaoyifan 20200411 新增固定时间特价单的检索 不支持每笔限量 
 		SELECT detial.item_no from 
 				pm_t_flow_main main,pm_t_price_flow_detial detial , bi_t_item_info info 
 				where main.sheet_no = detial.sheet_no and detial.item_no = info.item_no 
				and ((left(detial.sheet_no,2) in ('PS','PP','PT') and isnull(detial.item_subnos,'') ='') or left(detial.sheet_no,2) not in ('PS','PP','PT'))  
 				and left(main.sheet_no,2)='PT' and info.flag2 in ('Z','J') and info.display_flag = '1' and info.flag7 = 'Y' and main.approve_flag = '1'  
 				--筛选符合以下条件之一的  
 				--1.断点时间<断点年月日+起始时分秒 and 当前时间>断点年月日+起始时分秒 and 起始年月日<当前年月日<结束年月日  特价开始 
 				--2.断点时间<断点年月日+结束时分秒 and 当前时间>断点年月日+结束时分秒 and 起始年月日<当前年月日<结束年月日  特价结束 
 				--3.断点时间年月日<结束时间年月日 and 当前时间>结束时间年月日 特价完全结束 
 				--4.当前新做的单，并且当前时间已经大于开始时间小于结束时间，需要额外设置条件检索，使用判断是否是新做的单 
 				--zhaoyf 20201126 增加修改 SQL2000 对 ' 0'这种前后有空格的数据不能成功转bigint ,对other1和other2增加trim 
 				and ( 
 					(CONVERT(bigint,@datechar+ (case when ISNUMERIC(left(replace(isnull(detial.other1,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other1,''),'.',''),6)))  else '0' end))>@ptb_num  
 					and CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other1,''),'.',''),6)) = 1  then ltrim(rtrim(left(replace(isnull(detial.other1,''),'.',''),6)))  else '0' end))<@datenowb  
 					and @ps_numnew between detial.start_date and DATEADD(DAY,1,detial.end_date)) or 
 					(CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other2,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other2,''),'.',''),6)))  else '0' end))>@ptb_num  
 					and CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other2,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other2,''),'.',''),6)))  else '0' end))<@datenowb  
 					and @ps_numnew between detial.start_date and DATEADD(DAY,1,detial.end_date)) or 
 					(DATEADD(DAY,1,detial.end_date)>@pt_num and DATEADD(DAY,1,detial.end_date)<@ps_numnew) or 
 					(convert(char(19),main.oper_date,120) > @specinfo_num and CONVERT(bigint,@datechar+ (case when ISNUMERIC(left(replace(isnull(detial.other1,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other1,''),'.',''),6))) else '0' end))<@datenowb  
 				and CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other2,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other2,''),'.',''),6)))  else '0' end))>@datenowb) 
 				) 
	end
	
	---判断是否有零售特价被检索，有的话更新断点 
 	set @countlist = (select COUNT(1) from 
 		pm_t_flow_main main,pm_t_price_flow_detial detial , bi_t_item_info info 
 		where main.sheet_no = detial.sheet_no and detial.item_no = info.item_no 
		and ((left(detial.sheet_no,2) in ('PS','PP','PT') and isnull(detial.item_subnos,'') ='') or left(detial.sheet_no,2) not in ('PS','PP','PT'))  
 		and left(main.sheet_no,2)='PS' and info.flag2 in ('Z','J') and info.display_flag = '1' and info.flag7 = 'Y' and main.approve_flag = '1'  
 		and ( 
 		(convert(char(19),detial.start_date,120)<@ps_numnew  and  convert(char(19),detial.start_date,120)> @ps_num )or 
 		(convert(char(19),DATEADD(DAY,1,detial.end_date),120) < @ps_numnew and convert(char(19),DATEADD(DAY,1,detial.end_date),120) > @ps_num)or 
 		(convert(char(19),main.oper_date,120) > @specinfo_num and convert(char(19),main.oper_date,120) <= @specinfo_num1 and detial.start_date < @ps_numnew) 
 		)) 
 		 
	if @countlist > 0 
		set @ps_num = @ps_numnew --返回新断点 否则下次进来上次的断点依旧有效 
 		 
	---判断是否有固定时间特价被检索，有的话更新断点	 
	--zhaoyf 20201126 增加修改 SQL2000 对 ' 0'这种前后有空格的数据不能成功转bigint ,对other1和other2增加trim 
	set @countlist = (SELECT COUNT(1)  from 
 		pm_t_flow_main main,pm_t_price_flow_detial detial , bi_t_item_info info 
 		where main.sheet_no = detial.sheet_no and detial.item_no = info.item_no 
		and ((left(detial.sheet_no,2) in ('PS','PP','PT') and isnull(detial.item_subnos,'') ='') or left(detial.sheet_no,2) not in ('PS','PP','PT'))  
 		and left(main.sheet_no,2)='PT' and info.flag2 in ('Z','J') and info.display_flag = '1' and info.flag7 = 'Y' and main.approve_flag = '1'  
 		and ( 
 		(CONVERT(bigint,@datechar+ (case when ISNUMERIC(left(replace(isnull(detial.other1,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other1,''),'.',''),6))) else '0' end))>@ptb_num  
 			and CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other1,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other1,''),'.',''),6)))  else '0' end))<@datenowb  
 				and @ps_numnew between detial.start_date and DATEADD(DAY,1,detial.end_date)) or 
 		(CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other2,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other2,''),'.',''),6)))  else '0' end))>@ptb_num  
 			and CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other2,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other2,''),'.',''),6))) else '0' end))<@datenowb  
 				and @ps_numnew between detial.start_date and DATEADD(DAY,1,detial.end_date)) or 
 		(DATEADD(DAY,1,detial.end_date)>@pt_num and DATEADD(DAY,1,detial.end_date)<@ps_numnew) or 
 		(convert(char(19),main.oper_date,120) > @specinfo_num and CONVERT(bigint,@datechar+ (case when ISNUMERIC(left(replace(isnull(detial.other1,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other1,''),'.',''),6))) else '0' end))<@datenowb  
 			and CONVERT(bigint,@datechar+(case when ISNUMERIC(left(replace(isnull(detial.other2,''),'.',''),6)) = 1 then ltrim(rtrim(left(replace(isnull(detial.other2,''),'.',''),6))) else '0' end))>@datenowb) 
 		)) 
 		 
	if @countlist > 0 
		set @pt_num = @ps_numnew --返回新断点 否则下次进来上次的断点依旧有效
  	
  	
  	--创建商品返回信息表
  	
  	--创建临时表，存储有变化的商品信息
	IF EXISTS(select 1 from tempdb..sysobjects where id = object_id('tempdb..#scaleai_item_result'))
	begin
		DROP TABLE #scaleai_item_result
	end
	create table #scaleai_item_result (
		item_no			varchar(13)		,   
  		item_name		varchar(40)		,   
  		item_subno		varchar(15)		,   
  		item_subname	varchar(20)		,   
  		sale_price		numeric(14,4)	,
		sx_type			int				,
		unit_no			varchar(10)		
  		)

  	insert  #scaleai_item_result   
	select	a.item_no,   
			a.item_name,   
			a.item_subno,   
			a.item_subname,   
			(case when isnull(b.sale_price,0) > 0 then b.sale_price else  a.sale_price end ) as sale_price,   
			case a.flag2 when 'Z' then 0 else 1 end,   
			isnull(a.unit_no,'')
	from bi_t_item_info a 
	left join bi_t_item_price b on a.item_no = b.item_no and b.branch_no = @branch_no
	inner join #scaleai_item_list c on a.item_no =c.item_no
	
	--创建特价存储的临时表
	IF EXISTS(select 1 from tempdb..sysobjects where id = object_id('tempdb..#scaleai_item_spec'))
	begin
		DROP TABLE #scaleai_item_spec
	end
  	create table #scaleai_item_spec( item_no varchar(13), special_price decimal(12,2))
  	insert into #scaleai_item_spec exec pos_pr_get_balance_spec_price @branch_no 
  	
  	update a set a.sale_price = b.special_price
  	from #scaleai_item_result a
  	inner join #scaleai_item_spec b on a.item_no = b.item_no
  	
  	
  	--插入和更新中间表
  	Update a set a.item_name = b.item_name, a.item_subno = b.item_subno, a.item_subname = b.item_subname, a.sale_price = b.sale_price,
  				a.sx_type = b.sx_type, a.unit_no = b.unit_no, a.update_date = GETDATE()
  	from pos_t_scale_ai_item a
  	inner join #scaleai_item_result b on a.item_no = b.item_no and a.branch_no = @branch_no
  	
  	Insert into  pos_t_scale_ai_item (item_no, branch_no, item_name, item_subno, item_subname, sale_price, sx_type, unit_no, update_date)
  	select a.item_no, @branch_no, a.item_name, a.item_subno, a.item_subname, a.sale_price, a.sx_type, a.unit_no, GETDATE()
  	from #scaleai_item_result a
  	left join pos_t_scale_ai_item b on a.item_no = b.item_no and b.branch_no = @branch_no
  	where b.item_no is null
  	
  	--删除临时表
  	IF EXISTS(select 1 from tempdb..sysobjects where id = object_id('tempdb..#scaleai_item_list'))
	begin
		DROP TABLE #scaleai_item_list
	end
  	IF EXISTS(select 1 from tempdb..sysobjects where id = object_id('tempdb..#scaleai_item_result'))
	begin
		DROP TABLE #scaleai_item_result
	end
  	IF EXISTS(select 1 from tempdb..sysobjects where id = object_id('tempdb..#scaleai_item_spec'))
	begin
		DROP TABLE #scaleai_item_spec
	end
	
	--更新断点值
	set @break_point = '\'+rtrim(convert(char,isnull(@iteminfo_num1,0)))+'\'+isnull(@specinfo_num1,'')+'\'+ltrim(rtrim(convert(char,isnull(@itemprice_num1,0))))+'\'+isnull(@ps_num,'')+'\'+isnull(@pt_num,'')+'\'
	if exists(select 1 from pos_t_scale_ai where keyname = ('proc_point' + @branch_no))
	begin
		update pos_t_scale_ai set keyvalue = @break_point where keyname = ('proc_point' + @branch_no)
	end
	else
	begin
		insert into pos_t_scale_ai (keyname,keyvalue) values(('proc_point' + @branch_no),@break_point)
	end

    --删除冗余的数据
	delete from pos_t_scale_ai_item where item_no not in(select item_no from bi_t_item_info where flag2 in ('Z','J') and display_flag = '1' and flag7 = 'Y')
	
	commit tran
	return
	
	error:
	rollback tran
	select @msg as retsult
	return
	
END ";
                // The breakpoint the procedure stores is '\' + item version + '\' + flow date +
                // '\' + price version + '\' + retail special point + '\' + timed special point +
                // '\'. This layout fits pub_f_xsubs positions 1 to 5 as read back on the next run.
                manager.ExecSql(sql);

                // Recorded only after CREATE succeeds. If CREATE throws after the drop, the
                // procedure is missing, so the next InitData creates it again.
                manager.ExecSql("update pos_t_scale_ai set keyvalue = '" + procVersion + "' where keyname = 'proc_version'");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
