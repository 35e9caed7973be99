/*
 * Plain holder for a timed quote message with its change text, processing time and channel; the
 * constructor does nothing.
 */
using System;
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class S5GIgSignalrQuoteDs
    {
        public DateTimeOffset Time { get; set; }
        public string Change { get; set; }
        public long ProcessTime { get; set; }
        public string Channel { get; set; }

        public S5GIgSignalrQuoteDs()
        {
            
        }
    }
}
