/*
 * Holds a reference to an IDataService and nothing else; it has no JSON attributes, so it is never
 * serialized.
 */
namespace K.AiService.dtos
{
    public class EvdaRenParam
    {
        public Service.IDataService DataService { get; set; }
    }
}
