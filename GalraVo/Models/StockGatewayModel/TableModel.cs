/*
 * Generic wrapper for any payload that arrives under a "Table" key.
 */
namespace GalraVo.Models.StockGatewayModel
{
    public class TableModel<TData>
    {
        public TData Table { get; set; }
    }
}
