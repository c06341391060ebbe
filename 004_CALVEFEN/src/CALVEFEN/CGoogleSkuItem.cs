using System.Xml;

namespace CALVEFEN
{
    /// <summary>
    /// One product of the "google" section: its sku, whether it is consumable (1) or managed (0), its
    /// price in dollars and the currency it gives.
    /// </summary>
    public class CGoogleSkuItem
    {
        private string m_sku;
        private int m_comsume;
        private double m_dollarV;
        private int m_emoney;

        public CGoogleSkuItem(XmlElement element)
        {
            m_sku = element.GetAttribute("sku");
            m_comsume = int.Parse(element.GetAttribute("comsume"));
            m_dollarV = double.Parse(element.GetAttribute("dollarV"), System.Globalization.CultureInfo.InvariantCulture);
            m_emoney = int.Parse(element.GetAttribute("emoney"));
        }

        public string Sku
        {
            get { return m_sku; }
        }

        public int Comsume
        {
            get { return m_comsume; }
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
