using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

// The start: builds and loads the scene, runs frames about 30 a second, and takes typed commands,
// one a line, printing the screen after each; `salir` or the end of input ends it.
var consola = new Consola();
Console.WriteLine(consola.Pantalla());
var lineas = new BlockingCollection<string>();
new Thread(() =>
{
    string linea;
    while ((linea = Console.ReadLine()) != null) lineas.Add(linea);
    lineas.Add("salir");
}) { IsBackground = true }.Start();
while (true)
{
    if (!lineas.TryTake(out var orden, 33))
    {
        Motor.Marco();
        continue;
    }
    if (orden.Trim() == "salir") break;
    if (orden.Trim() == "") continue;
    Console.WriteLine("> " + orden);
    Console.WriteLine(consola.Ejecutar(orden));
}
