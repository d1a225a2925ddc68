public static class SaGame { public static void Register() { } }
