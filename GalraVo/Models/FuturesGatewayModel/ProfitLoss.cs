/*
 * Extends the profit/loss DTO with a System.Drawing list-item colour and two date-summary flags
 * for display.
 */
using GalraVo.Models.Dto;
using System.Drawing;

namespace GalraVo.Models.FuturesGatewayModel
{
    public class ProfitLoss : ProfitLossDto
    {
        public Color ColorItemList { get; set; }

        public bool NotSumDate { get; set; }

        public bool SumDate { get; set; }
    }
}
