using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void TypedInputPlaysFromTheLanguageChoiceThroughTheMinigameIntoTheOffice()
    {
        Engine.Reset();
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetIn(new StringReader(@"click 250 320   # Dansk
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
            show"));
        Program.Main();
        Console.SetOut(console);
        string output = printed.ToString();
        Assert.Contains("level 5 InGame", output);
        Assert.Contains("sound pickup-rage11 (Character)", output);
        Assert.Contains("text Timer Text: 01:", output);
        Assert.DoesNotContain("Exception", output);
    }
}
