using System.Xml;

namespace CALVEFEN
{
    /// <summary>
    /// One product of the "ios" section: its sku, its price in dollars and the currency it gives.
    /// </summary>
    public class CIosSkuItem
    {
        private string m_sku;
        private double m_dollarV;
        private int m_emoney;

        public CIosSkuItem(XmlElement element)
        {
            m_sku = element.GetAttribute("sku");
            m_dollarV = double.Parse(element.GetAttribute("dollarV"), System.Globalization.CultureInfo.InvariantCulture);
            m_emoney = int.Parse(element.GetAttribute("emoney"));
        }

        public string Sku
        {
            get { return m_sku; }
        }

        public double DollarV
        {
            get { return m_dollarV; }
        }

        public int Emoney
        {
            get { return m_emoney; }
        }
    }
}
