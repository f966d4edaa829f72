public static class InventoryExample { public static void Run() { } }
