// Example host: switches the Android host stand-in on, starts the vendor's web-service replacement
// on this machine (unless one already answers there), starts the app's launcher and then reads a
// person's commands: tap ID, text ID VALUE, check ID, uncheck ID, select ID POS, date Y M D,
// time H M, back, start FULL.CLASS.NAME, wait MS, show, quit. After each one it prints the screen.
using System;
using System.Net;
using Anfitrion;

Dispositivo.Encender(typeof(telrero.bInicio).Assembly);
try
{
    ServicioCS.Servidor.Iniciar();
}
catch (HttpListenerException)
{
    Console.WriteLine("(El servicio web ya atiende en esa dirección.)");
}
catch (Exception e)
{
    Console.WriteLine("(El servicio web no arrancó: " + e.Message + ")");
}
try
{
    Dispositivo.Lanzar();
}
catch (Exception e)
{
    Console.WriteLine("La aplicación se detuvo: " + e);
}
Console.WriteLine(Dispositivo.Describir());
string linea;
while ((linea = Console.ReadLine()) != null && linea.Trim() != "quit")
    Console.WriteLine(Dispositivo.Ejecutar(linea));
