// The phone stand-in's start: `Host [server address]`, then one command a line on standard input.
using System;
using MobileApp.Host;

var phone = Phone.Start(args.Length > 0 ? args[0] : null, Console.Out);
Console.Write(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.Write(phone.Do(line));
