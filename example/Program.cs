/*
 * Feeds every script line to TalkPlayer.Run and then calls Finish, returning 0. The listed
 * exception types print as path:line: message on stderr and return 1.
 */
using Fensalix.Example;

// 会話の例: スクリプト (既定は example/talk.txt) を1行ずつ、会話シーンで再生します。
var path = args.Length > 0 ? args[0] : "example/talk.txt";
var player = new TalkPlayer(new TalkScene(), Console.Out);
var lineNumber = 0;
try
{
    foreach (var line in File.ReadLines(path))
    {
        lineNumber++;
        player.Run(line);
    }

    player.Finish();
    return 0;
}
catch (Exception exception) when (exception is FormatException or TimeoutException or ArgumentException or KeyNotFoundException)
{
    Console.Error.WriteLine($"{path}:{lineNumber}: {exception.Message}");
    return 1;
}
