public static class YsGame { public static void Register() { } }
