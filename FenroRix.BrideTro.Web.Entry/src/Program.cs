// 全局应用
Serve.Run(RunOptions.Default.WithArgs(args));
