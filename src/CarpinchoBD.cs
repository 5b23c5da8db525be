using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using telrero.Clases;

namespace telrero
{
    /// <summary>
    /// Base local del celular (sqlite-net): datos del celular y la empresa, configuración, usuarios,
    /// artículos y pedidos enviados o pendientes.
    /// </summary>
    class CarpinchoBD : IDisposable
    {
        //Si al abrir la base se crean (o completan) las tablas
        public static bool CrearTablas = true;

        public SQLiteConnection conexion;
        public SQLiteConnection conexion1;

        //sBase vacío abre la base de la app
        public CarpinchoBD(string sBase)
        {
            // An empty name opens the app's own file. A null name throws on Length before any
            // connection opens.
            string sArchivo = sBase.Length > 0 ? sBase : "ObdaRoMovilPedidosInternos.db3";
            conexion = new SQLiteConnection(Path.Combine(new Config().DiretorioDB, sArchivo));
            // conexion1 is the same connection under a second name, so Dispose closes both.
            conexion1 = conexion;
            if (CrearTablas)
            {
                // sqlite-net's CreateTable only creates a missing table or adds missing columns
                // and keeps the rows, so it can run on every open.
                conexion.CreateTable<Celular>();
                conexion.CreateTable<Configuracion>();
                conexion.CreateTable<Usuarios>();
                conexion.CreateTable<Articulos>();
                conexion.CreateTable<Pedido>();
                conexion.CreateTable<DetallePedido>();
                conexion.CreateTable<PedidoPendiente>();
                conexion.CreateTable<DetallePedidoPendiente>();
            }
        }

        /// <summary>
        /// The statement runs exactly as given, with no parameters, so callers write the whole SQL.
        /// </summary>
        public List<Celular> GetCelular(string sentencia) => conexion.Query<Celular>(sentencia);
        public List<Configuracion> GetConfiguracion(string sentencia) => conexion.Query<Configuracion>(sentencia);
        public List<Usuarios> GetUsuarios(string sentencia) => conexion.Query<Usuarios>(sentencia);
        public List<Articulos> GetArticulos(string sentencia) => conexion.Query<Articulos>(sentencia);
        public List<Pedido> GetPedidos(string sentencia) => conexion.Query<Pedido>(sentencia);
        public List<PedidoPendiente> GetPedidosPendiente(string sentencia) => conexion.Query<PedidoPendiente>(sentencia);

        /// <summary>
        /// Each insert returns the number of rows added.
        /// </summary>
        public int InsertarCelular(Celular celular) => conexion.Insert(celular);
        public int InsertarPedido(Pedido pedido) => conexion.Insert(pedido);
        public int InsertarDetallePeDIDO(DetallePedido detalle) => conexion.Insert(detalle);
        public int InsertarPedidoPendiente(PedidoPendiente pedido) => conexion.Insert(pedido);
        public int InsertarDetallePedidoPendiente(DetallePedidoPendiente detalle) => conexion.Insert(detalle);

        public void Dispose() => conexion.Dispose();
    }
}
