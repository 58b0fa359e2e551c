/*
 * Runs the example program on scripted console input and checks its printed output: a full
 * playthrough from the language choice to the office, the powerups command, and a low throw at the
 * monitor. Printed resets the engine, swaps in a writer and a reader for the console, runs
 * Program.Main and restores the original output before returning what was printed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExampleTests
{
    // What the example prints for the typed input
    static string Printed(string input)
    {
        Engine.Reset();
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetIn(new StringReader(input));
        // Main reads its commands from the reader set above, so that reader must be in place
        // before the call.
        Program.Main();
        Console.SetOut(console);
        return printed.ToString();
    }

    [Fact]
    public void TypedInputPlaysFromTheLanguageChoiceThroughTheMinigameIntoTheOffice()
    {
        // The first click hits the Danish choice at the same point LevelTests clicks, and the ten
        // later clicks are the minigame's ten points from ScreenTests.
        string output = Printed(@"click 250 320   # Dansk
            wait 4
            key Space
            click 100 120
            click 100 120
            wait 5
            click 560 375
            click 440 370
            click 485 400
            click 430 365
            click 410 490
            click 465 450
            click 465 345
            click 320 410
            click 470 385
            click 560 470
            wait 3.5
            key Space
            key Space
            wait 8
            button Fire1
            show");
        Assert.Contains("level 5 InGame", output);
        Assert.Contains("sound pickup-rage11 (Character)", output);
        Assert.Contains("text Timer Text: 01:", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ThePowerupsCommandFiresPowerUpsThatFlyAndLand()
    {
        string[] lines = Printed(@"level 5
            wait 0.1
            powerups 3 0 0 -2
            wait 0.3
            look PowerUp
            wait 1.5
            look PowerUp").Split('\n');
        var flying = lines.Where(line => line.Contains("PowerUp at") || line.Contains("PowerUp(Clone) at")).Where(line => !line.Contains("inactive")).ToList();
        // Three power-ups seen by each of the two looks give six active lines; the first three are
        // read while flying and the last three once landed at a height of 0.20.
        Assert.Equal(6, flying.Count);
        Assert.All(flying.Take(3), line => Assert.DoesNotMatch(@"at \([^,]*, 0\.20,", line));
        Assert.All(flying.Skip(3), line => Assert.Matches(@"at \([^,]*, 0\.20,", line));
    }

    [Fact]
    public void AStaplerThrownLowIntoTheMonitorAndItsDeskAtOnceDamagesTheMonitor()
    {
        string output = Printed(@"level 5
            wait 0.1
            button Fire2
            wait 0.5
            axis Horizontal 1
            wait 0.1
            axis Horizontal 0
            axis Vertical 1
            wait 0.08
            axis Vertical 0
            button Fire2
            wait 1.5
            axis Horizontal -1
            wait 0.1
            axis Horizontal 0
            button Fire1
            wait 0.7
            button Fire1
            wait 3
            look Sphere Zapper");
        Assert.Contains("Attack ended with 2 affected objects and 1 objects destroyed", output);
        Assert.Contains("Sphere Zapper(Clone) at", output);
    }
}
