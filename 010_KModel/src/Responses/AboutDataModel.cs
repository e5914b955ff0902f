/*
 * Gathers environment, version, company, branch, machine, operator and server details into one
 * flat object. It has no logic, and every value is a string.
 */
namespace K.Model.Responses
{
    public  class AboutDataModel
    {
        public string env { get; set; }
        public string erp_name { get; set; }
        public string erp_no { get; set; }
        public string front_version { get; set; }
        public string serve_version { get; set; }
        public string version { get; set; }
        public string company_no { get; set; }
        public string company_name { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string mac_no { get; set; }
        public string oper_no { get; set; }
        public string oper_name { get; set; }
        public string server_addr { get; set; }
        /// <summary>
        /// The port is kept as text, so convert it before using it as a number.
        /// </summary>
        public string server_port { get; set; }
        public string server_name { get; set; }
        /// <summary>
        /// The online state is a string rather than a bool, so compare it against the exact code
        /// that sets it.
        /// </summary>
        public string server_online { get; set; }

    }
}
