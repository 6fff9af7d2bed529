<?xml version="1.0" encoding="utf-8"?>
<!-- The shared report footer: the title and the page number. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:template name="footer">
    <fo:block text-align="end"><xsl:value-of select="$title"/>, page <fo:page-number/></fo:block>
  </xsl:template>
</xsl:stylesheet>
