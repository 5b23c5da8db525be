namespace telrero
{
    class webService
    {
        /// <summary>
        /// Shared by every webService instance and must be assigned before conexionServidor runs.
        /// </summary>
        public static WebServiceCS.ValidacionCS servicio;

        /// <summary>
        /// Swaps the shared proxy's Url between two endpoints; any Url other than the checked one
        /// becomes that one.
        /// </summary>
        public void conexionServidor()
        {
            if (servicio.Url == "http://203.0.113.10/plesk-site-preview/ws.vendor-preview.example/ws/wsvalidcs.asmx")
            {
                servicio.Url = "http://ws.vendor.example/ws/wsvalidcs.asmx";
            }
            else
            {
                servicio.Url = "http://203.0.113.10/plesk-site-preview/ws.vendor-preview.example/ws/wsvalidcs.asmx";
            }
        }
    }
}
