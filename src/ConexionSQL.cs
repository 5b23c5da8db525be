/*
 * Builds SQL Server connection strings for four catalogs in two forms and picks one form as the
 * active set. The local form reaches the SQLEXPRESS instance on Variables.NombreServidor, and the
 * remote form reaches bInicio.IpPublica over TCP port 14334. The strings live in static fields of
 * Variables, and each ConexionSQL instance copies them into its public fields: once at
 * construction and again when its own conexion() runs. Callers such as LoginUsuario and
 * RegistroSeguridad read an instance's cnn...Activa fields, so an instance only sees strings
 * rebuilt by another instance if it was created after that rebuild.
 */
using System.Data.SqlClient;
using SQLite;


namespace telrero
{
    class ConexionSQL
    {
        /// <summary>
        /// Copied from the static value when the object is constructed, and kept until conexion()
        /// on this same instance overwrites it.
        /// </summary>
        public string cnnMSActiva = Variables.cnnMSActiva;
        public string cnnBaseActiva = Variables.cnnBaseActiva;
        public string cnnControlActiva = Variables.cnnControlActiva;
        public string cnnUsuariosActiva = Variables.cnnUsuariosActiva;
        public string cnnMS = Variables.cnnMS;
        public string cnnBase = Variables.cnnBase;
        public string cnnControl = Variables.cnnControl;
        public string cnnUsuarios = Variables.cnnUsuarios;
        public string cnnMSRemota = Variables.cnnMSRemota;
        public string cnnBaseRemota = Variables.cnnBaseRemota;
        public string cnnControlRemota = Variables.cnnControlRemota;
        public string cnnUsuariosRemota = Variables.cnnUsuariosRemota;
        /// <summary>
        /// Rebuilds every string from the current Variables.NombreServidor and bInicio.IpPublica,
        /// so both must be set first. Calling it again just recomputes everything from the newer
        /// values.
        /// </summary>
        public void conexion()
        {
            //conexion local
        Variables.cnnMS = "data source=" + Variables.NombreServidor + "\\SQLEXPRESS;Initial Catalog=msdb;User ID=<db-user>; password=<db-password>;";
        Variables.cnnBase = "data source=" + Variables.NombreServidor + "\\SQLEXPRESS;Initial Catalog=ObdaRo;User ID=<db-user>; password=<db-password>;";
        Variables.cnnControl = "data source=" + Variables.NombreServidor + "\\SQLEXPRESS;Initial Catalog=ControlObdaRo;User ID=<db-user>; password=<db-password>;";
        Variables.cnnUsuarios = "data source=" + Variables.NombreServidor + "\\SQLEXPRESS;Initial Catalog=UsuariosObdaRo;User ID=<db-user>; password=<db-password>;";

        //Conexion Remota
        Variables.cnnMSRemota =         "data source=tcp:" + bInicio.IpPublica + ",14334;Initial Catalog=msdb;User ID=<db-user>; password=<db-password>;";
        Variables.cnnBaseRemota =       "data source=tcp:" + bInicio.IpPublica + ",14334;Initial Catalog=ObdaRo;User ID=<db-user>; password=<db-password>;";
        Variables.cnnControlRemota =    "data source=tcp:" + bInicio.IpPublica + ",14334;Initial Catalog=ControlObdaRo;User ID=<db-user>; password=<db-password>;";
        Variables.cnnUsuariosRemota =   "data source=tcp:" + bInicio.IpPublica + ",14334;Initial Catalog=UsuariosObdaRo;User ID=<db-user>; password=<db-password>;";

            // The instance copies are refreshed right after the statics, so code holding this
            // object sees the new remote strings at once.
            cnnMSRemota = Variables.cnnMSRemota;
            cnnBaseRemota = Variables.cnnBaseRemota;
            cnnControlRemota = Variables.cnnControlRemota;
            cnnUsuariosRemota = Variables.cnnUsuariosRemota;
                

            // A public IP of "-" marks that none is configured: "-" gives ConexionRemota false,
            // and any other text gives true.
            if (bInicio.IpPublica !="-")
            {
                Variables.ConexionRemota = true;
            }
            else
            {
                Variables.ConexionRemota = false;
            }

            cnnMS = Variables.cnnMS;
            cnnBase = Variables.cnnBase;
            cnnControl =  Variables.cnnControl;
            cnnUsuarios = Variables.cnnUsuarios;

            //CONEXIONES ACTIVAS
        if (Variables.ConexioLocalActiva)
        {
            // ConexioLocalActiva alone chooses the active set. When true, the active strings point
            // at the local server; otherwise they point at the remote TCP address, whatever
            // ConexionRemota says.
            Variables.cnnMSActiva = Variables.cnnMS;
            Variables.cnnBaseActiva = Variables.cnnBase;
            Variables.cnnControlActiva = Variables.cnnControl;
            Variables.cnnUsuariosActiva = Variables.cnnUsuarios;

                cnnMSActiva = Variables.cnnMS;
                cnnBaseActiva = Variables.cnnBase;
                cnnControlActiva = Variables.cnnControl;
                cnnUsuariosActiva = Variables.cnnUsuarios;
            }
        else
        {
            // The same remote strings built above become active both in Variables and in this
            // instance.
            Variables.cnnMSActiva = Variables.cnnMSRemota;
            Variables.cnnBaseActiva = Variables.cnnBaseRemota;
            Variables.cnnControlActiva = Variables.cnnControlRemota;
            Variables.cnnUsuariosActiva = Variables.cnnUsuariosRemota;

                cnnMSActiva = Variables.cnnMSRemota;
                cnnBaseActiva = Variables.cnnBaseRemota;
                cnnControlActiva = Variables.cnnControlRemota;
                cnnUsuariosActiva = Variables.cnnUsuariosRemota;
            }
        }
    }
}
